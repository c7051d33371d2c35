namespace NorveRex.Views.TestStandards.AirbusAMD24.Software.Report
{
    partial class AirbusAMD24TestReport
    {
        /// <summary>
        /// Required method for telerik Reporting designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart3()
        {
            Telerik.Reporting.TableGroup tableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group28 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup7 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup8 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup9 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup10 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup12 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group26 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group27 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup14 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup15 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup17 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup16 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup18 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup19 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup21 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup20 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group34 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group31 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup11 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup22 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup23 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup3 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.Group group = new Telerik.Reporting.Group();
            Telerik.Reporting.Drawing.StyleRule styleRule1 = new Telerik.Reporting.Drawing.StyleRule();
            Telerik.Reporting.Drawing.StyleRule styleRule2 = new Telerik.Reporting.Drawing.StyleRule();
            // 
            // textBox79
            // 
            this.textBox79.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox79.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox79.Style.Font.Bold = true;
            this.textBox79.Style.Font.Name = "Segoe UI";
            this.textBox79.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox79.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox79.Value = "=Fields.SectionName";
            // 
            // textBox77
            // 
            this.textBox77.Name = "textBox77";
            this.textBox77.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.726030111312866D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox77.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox77.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox77.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox77.Style.Font.Bold = true;
            this.textBox77.Style.Font.Name = "Segoe UI";
            this.textBox77.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox77.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            // 
            // textBox91
            // 
            this.textBox91.Name = "textBox91";
            this.textBox91.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1497880220413208D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox91.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox91.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox91.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox91.Style.Font.Name = "Segoe UI";
            this.textBox91.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox91.StyleName = "";
            this.textBox91.Value = "Test Standard Section:";
            // 
            // textBox92
            // 
            this.textBox92.Name = "textBox92";
            this.textBox92.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1497880220413208D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox92.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox92.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox92.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox92.Style.Font.Name = "Segoe UI";
            this.textBox92.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox92.StyleName = "";
            // 
            // textBox83
            // 
            this.textBox83.Name = "textBox83";
            this.textBox83.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.9342780113220215D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632D));
            this.textBox83.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox83.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox83.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox83.Style.Font.Bold = true;
            this.textBox83.Style.Font.Name = "Segoe UI";
            this.textBox83.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox83.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox83.Value = "=Now()";
            // 
            // textBox85
            // 
            this.textBox85.Name = "textBox85";
            this.textBox85.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.9342780113220215D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox85.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox85.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox85.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox85.Style.Font.Bold = true;
            this.textBox85.Style.Font.Name = "Segoe UI";
            this.textBox85.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox85.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox85.Value = "=Fields.ApplicationVersion";
            // 
            // textBox86
            // 
            this.textBox86.Name = "textBox86";
            this.textBox86.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.9342780113220215D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox86.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox86.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox86.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox86.Style.Font.Bold = true;
            this.textBox86.Style.Font.Name = "Segoe UI";
            this.textBox86.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox86.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox86.Value = "=Fields.DeviceModel";
            // 
            // textBox89
            // 
            this.textBox89.Name = "textBox89";
            this.textBox89.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1497880220413208D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632D));
            this.textBox89.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox89.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox89.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox89.Style.Font.Name = "Segoe UI";
            this.textBox89.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox89.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox89.Value = "Power Group:";
            // 
            // table6
            // 
            this.table6.Body.SetCellContent(0, 0, this.textBox81);
            this.table6.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.799999713897705D)));
            this.table6.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.30208316445350647D)));
            this.table6.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestReportMetadata"));
            tableGroup4.Name = "tableGroup4";
            tableGroup4.ReportItem = this.textBox102;
            this.table6.ColumnGroups.Add(tableGroup4);
            this.table6.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox81,
            this.textBox102});
            this.table6.KeepTogether = false;
            this.table6.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672D), Telerik.Reporting.Drawing.Unit.Inch(-3.1789145538141383E-08D));
            this.table6.Name = "table6";
            group28.Name = "group28";
            tableGroup5.ChildGroups.Add(group28);
            tableGroup5.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup5.Name = "detailTableGroup1";
            this.table6.RowGroups.Add(tableGroup5);
            this.table6.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.799999713897705D), Telerik.Reporting.Drawing.Unit.Inch(0.6020830869674683D));
            this.table6.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table6.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table6.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            // 
            // textBox81
            // 
            this.textBox81.KeepTogether = false;
            this.textBox81.Name = "textBox81";
            this.textBox81.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.799999713897705D), Telerik.Reporting.Drawing.Unit.Inch(0.30208316445350647D));
            this.textBox81.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox81.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox81.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox81.Style.Font.Bold = true;
            this.textBox81.Style.Font.Name = "Segoe UI";
            this.textBox81.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            this.textBox81.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            this.textBox81.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox81.Value = "=Fields.ReportTitle";
            // 
            // textBox101
            // 
            this.textBox101.KeepTogether = false;
            this.textBox101.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(5.800000190734863D));
            this.textBox101.Name = "textBox101";
            this.textBox101.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            this.textBox101.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox101.Style.Font.Bold = true;
            this.textBox101.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox101.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox101.Value = "EUT Performance Measurements";
            // 
            // table7
            // 
            this.table7.Body.SetCellContent(0, 0, this.textBox71);
            this.table7.Body.SetCellContent(0, 1, this.textBox73);
            this.table7.Body.SetCellContent(0, 2, this.textBox84);
            this.table7.Body.SetCellContent(0, 3, this.textBox88);
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.6791675090789795D)));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1166677474975586D)));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.4812496900558472D)));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.4895840883255005D)));
            this.table7.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D)));
            this.table7.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.EUTParametersCollections"));
            tableGroup.Name = "tableGroup";
            tableGroup.ReportItem = this.textBox95;
            tableGroup7.Name = "tableGroup1";
            tableGroup7.ReportItem = this.textBox96;
            tableGroup8.Name = "tableGroup2";
            tableGroup8.ReportItem = this.textBox97;
            tableGroup9.Name = "group4";
            tableGroup9.ReportItem = this.textBox98;
            this.table7.ColumnGroups.Add(tableGroup);
            this.table7.ColumnGroups.Add(tableGroup7);
            this.table7.ColumnGroups.Add(tableGroup8);
            this.table7.ColumnGroups.Add(tableGroup9);
            this.table7.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox71,
            this.textBox73,
            this.textBox84,
            this.textBox88,
            this.textBox95,
            this.textBox96,
            this.textBox97,
            this.textBox98});
            this.table7.KeepTogether = false;
            this.table7.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(6.099999904632568D));
            this.table7.Name = "table7";
            tableGroup10.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup10.Name = "detailTableGroup";
            this.table7.RowGroups.Add(tableGroup10);
            this.table7.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.766668796539307D), Telerik.Reporting.Drawing.Unit.Inch(0.5208331346511841D));
            // 
            // textBox71
            // 
            this.textBox71.Bindings.Add(new Telerik.Reporting.Binding("Value", "=Fields.EUTParameterType.Name"));
            this.textBox71.KeepTogether = false;
            this.textBox71.Name = "textBox71";
            this.textBox71.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.6791670322418213D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox71.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox71.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox71.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox71.Style.Font.Name = "Segoe UI";
            this.textBox71.Value = "=Fields.Name";
            // 
            // textBox73
            // 
            this.textBox73.KeepTogether = false;
            this.textBox73.Name = "textBox73";
            this.textBox73.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1166670322418213D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox73.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox73.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox73.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox73.Style.Font.Name = "Segoe UI";
            this.textBox73.Value = "=Fields.PhaseA";
            // 
            // textBox84
            // 
            this.textBox84.KeepTogether = false;
            this.textBox84.Name = "textBox84";
            this.textBox84.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.4812498092651367D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox84.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox84.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox84.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox84.Style.Font.Name = "Segoe UI";
            this.textBox84.Value = "=Fields.PhaseB";
            // 
            // textBox88
            // 
            this.textBox88.KeepTogether = false;
            this.textBox88.Name = "textBox88";
            this.textBox88.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.4895837306976318D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox88.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox88.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox88.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox88.Style.Font.Name = "Segoe UI";
            this.textBox88.StyleName = "";
            this.textBox88.Value = "=Fields.PhaseC";
            // 
            // table4
            // 
            this.table4.Body.SetCellContent(0, 0, this.textBox67);
            this.table4.Body.SetCellContent(1, 0, this.pictureBox2);
            this.table4.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D)));
            this.table4.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.2884902060031891D)));
            this.table4.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D)));
            this.table4.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.HarmonicData"));
            tableGroup14.Name = "tableGroup";
            tableGroup14.ReportItem = this.textBox68;
            this.table4.ColumnGroups.Add(tableGroup14);
            this.table4.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox67,
            this.pictureBox2,
            this.textBox68});
            this.table4.KeepTogether = false;
            this.table4.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(12D));
            this.table4.Name = "table4";
            group26.Name = "group26";
            tableGroup15.ChildGroups.Add(group26);
            group27.Name = "group27";
            tableGroup15.ChildGroups.Add(group27);
            tableGroup15.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup15.Name = "detailTableGroup";
            this.table4.RowGroups.Add(tableGroup15);
            this.table4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(5.247917175292969D));
            // 
            // textBox67
            // 
            this.textBox67.KeepTogether = false;
            this.textBox67.Name = "textBox67";
            this.textBox67.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(0.2884902358055115D));
            this.textBox67.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox67.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox67.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox67.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox67.Style.Font.Bold = true;
            this.textBox67.Style.Font.Name = "Segoe UI";
            this.textBox67.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            this.textBox67.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            this.textBox67.Value = "=Fields.Title";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Bindings.Add(new Telerik.Reporting.Binding("Value", "=Fields.GraphImage"));
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D));
            this.pictureBox2.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.Stretch;
            // 
            // table9
            // 
            this.table9.Body.SetCellContent(1, 0, this.table8);
            this.table9.Body.SetCellContent(0, 0, this.textBox116);
            this.table9.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D)));
            this.table9.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D)));
            this.table9.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.5416665077209473D)));
            this.table9.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.PhaseSpecificCurrentSpectrum"));
            tableGroup3.Name = "tableGroup4";
            this.table9.ColumnGroups.Add(tableGroup3);
            this.table9.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox116,
            this.table8});
            this.table9.KeepTogether = false;
            this.table9.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672D), Telerik.Reporting.Drawing.Unit.Inch(17.299999237060547D));
            this.table9.Name = "table9";
            group34.Name = "group35";
            tableGroup11.ChildGroups.Add(group34);
            group31.Name = "group28";
            tableGroup11.ChildGroups.Add(group31);
            tableGroup11.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup11.Name = "detailTableGroup1";
            this.table9.RowGroups.Add(tableGroup11);
            this.table9.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(0.8124997019767761D));
            this.table9.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table9.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table9.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            // 
            // table8
            // 
            this.table8.Body.SetCellContent(0, 0, this.textBox90);
            this.table8.Body.SetCellContent(0, 1, this.textBox93);
            this.table8.Body.SetCellContent(0, 2, this.textBox99);
            this.table8.Body.SetCellContent(0, 3, this.textBox100);
            this.table8.Body.SetCellContent(0, 4, this.textBox103);
            this.table8.Body.SetCellContent(0, 5, this.textBox104);
            this.table8.Body.SetCellContent(0, 6, this.textBox113);
            this.table8.Body.SetCellContent(0, 7, this.textBox115);
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6265652179718018D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0376973152160645D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0952551364898682D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1758384704589844D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0524988174438477D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0360535383224487D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.9620492458343506D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.814042329788208D)));
            this.table8.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D)));
            this.table8.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.CurrentSpectrumData"));
            tableGroup12.Name = "tableGroup";
            tableGroup12.ReportItem = this.textBox105;
            tableGroup16.Name = "tableGroup1";
            tableGroup16.ReportItem = this.textBox106;
            tableGroup17.Name = "tableGroup2";
            tableGroup17.ReportItem = this.textBox107;
            tableGroup18.Name = "group4";
            tableGroup18.ReportItem = this.textBox108;
            tableGroup19.Name = "group5";
            tableGroup19.ReportItem = this.textBox109;
            tableGroup20.Name = "group6";
            tableGroup20.ReportItem = this.textBox110;
            tableGroup21.Name = "group31";
            tableGroup21.ReportItem = this.textBox112;
            tableGroup22.Name = "group34";
            tableGroup22.ReportItem = this.textBox114;
            this.table8.ColumnGroups.Add(tableGroup12);
            this.table8.ColumnGroups.Add(tableGroup16);
            this.table8.ColumnGroups.Add(tableGroup17);
            this.table8.ColumnGroups.Add(tableGroup18);
            this.table8.ColumnGroups.Add(tableGroup19);
            this.table8.ColumnGroups.Add(tableGroup20);
            this.table8.ColumnGroups.Add(tableGroup21);
            this.table8.ColumnGroups.Add(tableGroup22);
            this.table8.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox90,
            this.textBox93,
            this.textBox99,
            this.textBox100,
            this.textBox103,
            this.textBox104,
            this.textBox113,
            this.textBox115,
            this.textBox105,
            this.textBox106,
            this.textBox107,
            this.textBox108,
            this.textBox109,
            this.textBox110,
            this.textBox112,
            this.textBox114});
            this.table8.KeepTogether = false;
            this.table8.Name = "table8";
            tableGroup23.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup23.Name = "detailTableGroup";
            this.table8.RowGroups.Add(tableGroup23);
            this.table8.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(0.5416665077209473D));
            // 
            // textBox90
            // 
            this.textBox90.Name = "textBox90";
            this.textBox90.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6265652179718018D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox90.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox90.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox90.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox90.Style.Font.Name = "Segoe UI";
            this.textBox90.Value = "= RowNumber()";
            // 
            // textBox93
            // 
            this.textBox93.Name = "textBox93";
            this.textBox93.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.037697434425354D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox93.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox93.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox93.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox93.Style.Font.Name = "Segoe UI";
            this.textBox93.Value = "=Fields.Frequency";
            // 
            // textBox99
            // 
            this.textBox99.Name = "textBox99";
            this.textBox99.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0952551364898682D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox99.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox99.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox99.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox99.Style.Font.Name = "Segoe UI";
            this.textBox99.Value = "=Fields.CurrentHarmonics";
            // 
            // textBox100
            // 
            this.textBox100.Name = "textBox100";
            this.textBox100.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.175838589668274D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox100.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox100.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox100.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox100.Style.Font.Name = "Segoe UI";
            this.textBox100.StyleName = "";
            this.textBox100.Value = "=Fields.CurrentPercentage";
            // 
            // textBox103
            // 
            this.textBox103.Name = "textBox103";
            this.textBox103.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.052498698234558D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox103.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox103.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox103.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox103.Style.Font.Name = "Segoe UI";
            this.textBox103.StyleName = "";
            this.textBox103.Value = "=Fields.Limit";
            // 
            // textBox104
            // 
            this.textBox104.Name = "textBox104";
            this.textBox104.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0360535383224487D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox104.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox104.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox104.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox104.Style.Font.Name = "Segoe UI";
            this.textBox104.StyleName = "";
            this.textBox104.Value = "=Fields.VoltageHarmonics";
            // 
            // textBox113
            // 
            this.textBox113.Name = "textBox113";
            this.textBox113.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9620492458343506D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox113.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox113.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox113.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox113.Style.Font.Name = "Segoe UI";
            this.textBox113.StyleName = "";
            this.textBox113.Value = "=Fields.RevisedLimit";
            // 
            // textBox115
            // 
            this.textBox115.Name = "textBox115";
            this.textBox115.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.8140422701835632D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            this.textBox115.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox115.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox115.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox115.Style.Font.Name = "Segoe UI";
            this.textBox115.StyleName = "";
            this.textBox115.Value = "=Fields.Result";
            // 
            // textBox116
            // 
            this.textBox116.KeepTogether = false;
            this.textBox116.Name = "textBox116";
            this.textBox116.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
            this.textBox116.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox116.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox116.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox116.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox116.Style.Font.Bold = true;
            this.textBox116.Style.Font.Name = "Segoe UI";
            this.textBox116.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            this.textBox116.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox116.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox116.Value = "=\"Frequency domain:Current harmonics tables Phase \" + Fields.Phase";
            // 
            // textBox133
            // 
            this.textBox133.KeepTogether = false;
            this.textBox133.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672D), Telerik.Reporting.Drawing.Unit.Inch(1.951041579246521D));
            this.textBox133.Name = "textBox133";
            this.textBox133.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            this.textBox133.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox133.Style.Font.Bold = true;
            this.textBox133.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox133.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox133.Value = "Test Conditions:";
            // 
            // textBox119
            // 
            this.textBox119.KeepTogether = false;
            this.textBox119.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.2539999783039093D), Telerik.Reporting.Drawing.Unit.Cm(46.22800064086914D));
            this.textBox119.Name = "textBox119";
            this.textBox119.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(10.200000762939453D), Telerik.Reporting.Drawing.Unit.Cm(0.5999978184700012D));
            this.textBox119.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox119.Style.Font.Bold = true;
            this.textBox119.Style.Font.Name = "Segoe UI";
            this.textBox119.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            this.textBox119.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox119.Value = "User Observations Regarding EUT :";
            // 
            // textBox122
            // 
            this.textBox122.KeepTogether = false;
            this.textBox122.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.2540000081062317D), Telerik.Reporting.Drawing.Unit.Cm(46.98999786376953D));
            this.textBox122.Name = "textBox122";
            this.textBox122.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(19.81199836730957D), Telerik.Reporting.Drawing.Unit.Cm(4.500000953674316D));
            this.textBox122.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox122.Style.Color = System.Drawing.Color.Black;
            this.textBox122.Style.Font.Name = "Segoe UI";
            this.textBox122.Value = "=Fields.EUTObservations";
            // 
            // textBox64
            // 
            this.textBox64.Name = "textBox64";
            this.textBox64.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(2.2010703086853027D));
            // 
            // pageHeaderSection1
            // 
            this.pageHeaderSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.20000001788139343D);
            this.pageHeaderSection1.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox2});
            this.pageHeaderSection1.Name = "pageHeaderSection1";
            // 
            // textBox2
            // 
            this.textBox2.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(3.941853719879873E-05D), Telerik.Reporting.Drawing.Unit.Inch(0D));
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.4999606609344482D), Telerik.Reporting.Drawing.Unit.Inch(0.19996070861816406D));
            this.textBox2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox2.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox2.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Top;
            this.textBox2.Value = "Contoso Power Compliance Test System ";
            // 
            // detailSection1
            // 
            this.detailSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.04166668280959129D);
            this.detailSection1.Name = "detailSection1";
            // 
            // pageFooterSection1
            // 
            this.pageFooterSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.0520833320915699D);
            this.pageFooterSection1.Name = "pageFooterSection1";
            this.pageFooterSection1.PrintOnLastPage = false;
            // 
            // groupHeaderSection
            // 
            this.groupHeaderSection.Height = Telerik.Reporting.Drawing.Unit.Inch(0.20000004768371582D);
            this.groupHeaderSection.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox36,
            this.textBox17,
            this.textBox15,
            this.textBox13,
            this.textBox35});
            this.groupHeaderSection.KeepTogether = false;
            this.groupHeaderSection.Name = "groupHeaderSection";
            // 
            // textBox36
            // 
            this.textBox36.Name = "textBox36";
            // 
            // textBox17
            // 
            this.textBox17.Name = "textBox17";
            // 
            // textBox15
            // 
            this.textBox15.Name = "textBox15";
            // 
            // textBox13
            // 
            this.textBox13.Name = "textBox13";
            // 
            // textBox35
            // 
            this.textBox35.Name = "textBox35";
            // 
            // groupFooterSection
            // 
            this.groupFooterSection.Height = Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D);
            this.groupFooterSection.KeepTogether = false;
            this.groupFooterSection.Name = "groupFooterSection";
            // 
            // textBox4
            // 
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(2.0383567810058594D));
            this.textBox4.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox4.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox4.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox4.Style.Font.Name = "Segoe UI";
            this.textBox4.StyleName = "";
            // 
            // textBox65
            // 
            this.textBox65.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863D), Telerik.Reporting.Drawing.Unit.Inch(1.399999976158142D));
            this.textBox65.Name = "textBox65";
            this.textBox65.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(2.2010703086853027D));
            // 
            // textBox66
            // 
            this.textBox66.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863D), Telerik.Reporting.Drawing.Unit.Inch(1.399999976158142D));
            this.textBox66.Name = "textBox66";
            this.textBox66.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(2.2010703086853027D));
            this.textBox66.Value = "textBox66";
            // 
            // textBox70
            // 
            this.textBox70.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863D), Telerik.Reporting.Drawing.Unit.Inch(2.4000003337860107D));
            this.textBox70.Name = "textBox70";
            this.textBox70.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D));
            this.textBox70.Value = "textBox70";
            // 
            // textBox72
            // 
            this.textBox72.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863D), Telerik.Reporting.Drawing.Unit.Inch(2.4000003337860107D));
            this.textBox72.Name = "textBox72";
            this.textBox72.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863D), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D));
            // 
            // TestReportDataSource
            // 
            this.TestReportDataSource.DataSource = typeof(NorveRex.Views.TestStandards.Entities.TestReportDataSource);
            this.TestReportDataSource.Name = "TestReportDataSource";
            group.GroupFooter = this.groupFooterSection1;
            group.GroupHeader = this.groupHeaderSection1;
            group.Name = "group";
            // 
            // AirbusAMD24TestReport
            // 
            this.Groups.AddRange(new Telerik.Reporting.Group[] {
            group});
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.groupHeaderSection1,
            this.groupFooterSection1,
            this.pageHeaderSection1,
            this.detailSection1,
            this.pageFooterSection1,
            this.groupHeaderSection,
            this.groupFooterSection});
            this.Name = "AirbusAMD24TestReport";
            this.PageSettings.ContinuousPaper = false;
            this.PageSettings.Landscape = false;
            this.PageSettings.Margins = new Telerik.Reporting.Drawing.MarginsU(Telerik.Reporting.Drawing.Unit.Inch(0D), Telerik.Reporting.Drawing.Unit.Inch(0D), Telerik.Reporting.Drawing.Unit.Inch(0D), Telerik.Reporting.Drawing.Unit.Inch(0D));
            this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            styleRule1.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.TextItemBase)),
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.HtmlTextBox))});
            styleRule1.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule1.Style.Padding.Right = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule2.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.TextItemBase)),
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.HtmlTextBox))});
            styleRule2.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule2.Style.Padding.Right = Telerik.Reporting.Drawing.Unit.Point(2D);
            this.StyleSheet.AddRange(new Telerik.Reporting.Drawing.StyleRule[] {
            styleRule1,
            styleRule2});
            this.Width = Telerik.Reporting.Drawing.Unit.Inch(8D);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
