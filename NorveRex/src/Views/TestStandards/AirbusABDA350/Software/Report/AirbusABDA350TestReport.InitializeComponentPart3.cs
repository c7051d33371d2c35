/*
 * Sets the sizes, styles, positions and data bindings of report tables, text boxes and picture
 * boxes.
 */
namespace NorveRex.Views.TestStandards.AirbusABDA350.Software.Report {
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;
    
    
    /// <summary>
    /// Summary description for AirbusABDA350TestReport.
    /// </summary>
    public partial class AirbusABDA350TestReport : Telerik.Reporting.Report {
        
		/// <summary>
		/// Table8 sits in the second row of table9, so it binds to CurrentSpectrumData from each
		/// table9 record.
		/// </summary>
		private void InitializeComponentPart3()
		{
            Telerik.Reporting.TableGroup table3DetailGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table3Group26 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table3Group27 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5TableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5Group32 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5Group33 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5TableGroup5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5DetailGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5Group28 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5Group29 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table5Group30 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table6TableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table6DetailGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table6Group28 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table7TableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table7TableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table7TableGroup2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table7Group4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table7DetailGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table4TableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table4DetailGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table4Group26 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table4Group27 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table9TableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table9DetailGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table9Group35 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table9Group28 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8TableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8TableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8TableGroup2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8Group4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8Group5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8Group6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8Group31 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8Group34 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup table8DetailGroup = new Telerik.Reporting.TableGroup();
            // 
            // group26
            // 
            table3Group26.Name = "group26";
            // 
            // group27
            // 
            table3Group27.Name = "group27";
            table3DetailGroup.ChildGroups.Add(table3Group26);
            table3DetailGroup.ChildGroups.Add(table3Group27);
            table3DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table3DetailGroup.Name = "detailTableGroup";
            this.table3.RowGroups.Add(table3DetailGroup);
            this.table3.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(5.2479171752929688D));
            // 
            // textBox63
            // 
            this.textBox63.Name = "textBox63";
            this.textBox63.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.28849050402641296D));
            this.textBox63.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox63.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox63.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox63.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox63.Style.Font.Bold = true;
            this.textBox63.Style.Font.Name = "Segoe UI";
            this.textBox63.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            this.textBox63.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            this.textBox63.Value = "=Fields.Title";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Bindings.Add(new Telerik.Reporting.Binding("Value", "=Fields.GraphImage"));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D));
            this.pictureBox1.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.ScaleProportional;
            // 
            // table5
            // 
            this.table5.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestReportMetadata"));
            this.table5.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0418846607208252D)));
            this.table5.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.8490580320358276D)));
            this.table5.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0991309881210327D)));
            this.table5.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.909926176071167D)));
            this.table5.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632D)));
            this.table5.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D)));
            this.table5.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D)));
            this.table5.Body.SetCellContent(0, 0, this.textBox75);
            this.table5.Body.SetCellContent(1, 0, this.textBox80);
            this.table5.Body.SetCellContent(2, 0, this.textBox82);
            this.table5.Body.SetCellContent(0, 3, this.textBox78);
            this.table5.Body.SetCellContent(1, 3, this.textBox79);
            this.table5.Body.SetCellContent(2, 3, this.textBox77);
            this.table5.Body.SetCellContent(1, 2, this.textBox91);
            this.table5.Body.SetCellContent(2, 2, this.textBox92);
            this.table5.Body.SetCellContent(0, 1, this.textBox83);
            this.table5.Body.SetCellContent(1, 1, this.textBox85);
            this.table5.Body.SetCellContent(2, 1, this.textBox86);
            this.table5.Body.SetCellContent(0, 2, this.textBox89);
            table5TableGroup4.Name = "tableGroup4";
            table5TableGroup4.ReportItem = this.textBox76;
            table5Group32.Name = "group32";
            table5Group32.ReportItem = this.textBox94;
            table5Group33.Name = "group33";
            table5Group33.ReportItem = this.textBox87;
            table5TableGroup5.Name = "tableGroup5";
            table5TableGroup5.ReportItem = this.textBox74;
            this.table5.ColumnGroups.Add(table5TableGroup4);
            this.table5.ColumnGroups.Add(table5Group32);
            this.table5.ColumnGroups.Add(table5Group33);
            this.table5.ColumnGroups.Add(table5TableGroup5);
            this.table5.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox75,
            this.textBox83,
            this.textBox89,
            this.textBox78,
            this.textBox80,
            this.textBox85,
            this.textBox91,
            this.textBox79,
            this.textBox82,
            this.textBox86,
            this.textBox92,
            this.textBox77,
            this.textBox76,
            this.textBox94,
            this.textBox87,
            this.textBox74});
            this.table5.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000001639127731D), Telerik.Reporting.Drawing.Unit.Inch(0.7000000476837158D));
            this.table5.Name = "table5";
            table5Group28.Name = "group28";
            table5Group29.Name = "group29";
            table5Group30.Name = "group30";
            table5DetailGroup.ChildGroups.Add(table5Group28);
            table5DetailGroup.ChildGroups.Add(table5Group29);
            table5DetailGroup.ChildGroups.Add(table5Group30);
            table5DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table5DetailGroup.Name = "detailTableGroup1";
            this.table5.RowGroups.Add(table5DetailGroup);
            this.table5.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(1.202082872390747D));
            this.table5.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table5.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.table5.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            // 
            // textBox75
            // 
            this.textBox75.Name = "textBox75";
            this.textBox75.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418846607208252D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184D));
            this.textBox75.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox75.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox75.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox75.Style.Font.Name = "Segoe UI";
            this.textBox75.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox75.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox75.Value = "Report Print Date:";
            // 
            // textBox80
            // 
            this.textBox80.Name = "textBox80";
            this.textBox80.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418846607208252D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox80.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox80.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox80.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox80.Style.Font.Name = "Segoe UI";
            this.textBox80.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox80.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox80.Value = "Program Version:";
            // 
            // textBox82
            // 
            this.textBox82.Name = "textBox82";
            this.textBox82.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418846607208252D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox82.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox82.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox82.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox82.Style.Font.Name = "Segoe UI";
            this.textBox82.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox82.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox82.Value = "AC or DC Source information:";
            // 
            // textBox78
            // 
            this.textBox78.Name = "textBox78";
            this.textBox78.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.909926652908325D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184D));
            this.textBox78.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox78.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox78.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox78.Style.Font.Bold = true;
            this.textBox78.Style.Font.Name = "Segoe UI";
            this.textBox78.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox78.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox78.Value = "=Fields.EquipmentCategory";
            // 
            // textBox79
            // 
            this.textBox79.Name = "textBox79";
            this.textBox79.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.909926652908325D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            this.textBox79.Style.BorderColor.Default = System.Drawing.Color.Silver;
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
            this.textBox77.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.909926652908325D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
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
            this.textBox91.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991308689117432D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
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
            this.textBox92.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991308689117432D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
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
            this.textBox83.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490580320358276D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184D));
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
            this.textBox85.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490580320358276D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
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
            this.textBox86.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490580320358276D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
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
            this.textBox89.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991308689117432D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184D));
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
            this.table6.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestReportMetadata"));
            this.table6.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D)));
            this.table6.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.302083283662796D)));
            this.table6.Body.SetCellContent(0, 0, this.textBox81);
            table6TableGroup4.Name = "tableGroup4";
            table6TableGroup4.ReportItem = this.textBox102;
            this.table6.ColumnGroups.Add(table6TableGroup4);
            this.table6.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox81,
            this.textBox102});
            this.table6.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000001639127731D), Telerik.Reporting.Drawing.Unit.Inch(3.311369178859991E-09D));
            this.table6.Name = "table6";
            table6Group28.Name = "group28";
            table6DetailGroup.ChildGroups.Add(table6Group28);
            table6DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table6DetailGroup.Name = "detailTableGroup1";
            this.table6.RowGroups.Add(table6DetailGroup);
            this.table6.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.6020832657814026D));
            this.table6.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table6.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table6.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            // 
            // textBox81
            // 
            this.textBox81.Name = "textBox81";
            this.textBox81.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.30208325386047363D));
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
            this.textBox101.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(5.90000057220459D));
            this.textBox101.Name = "textBox101";
            this.textBox101.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.1999597549438477D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            this.textBox101.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox101.Style.Font.Bold = true;
            this.textBox101.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox101.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox101.Value = "EUT Performance Measurements";
            // 
            // table7
            // 
            this.table7.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.EUTParametersCollections"));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.6791675090789795D)));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.116667628288269D)));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.481249451637268D)));
            this.table7.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.4895840883255005D)));
            this.table7.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D)));
            this.table7.Body.SetCellContent(0, 0, this.textBox71);
            this.table7.Body.SetCellContent(0, 1, this.textBox73);
            this.table7.Body.SetCellContent(0, 2, this.textBox84);
            this.table7.Body.SetCellContent(0, 3, this.textBox88);
            table7TableGroup.Name = "tableGroup";
            table7TableGroup.ReportItem = this.textBox95;
            table7TableGroup1.Name = "tableGroup1";
            table7TableGroup1.ReportItem = this.textBox96;
            table7TableGroup2.Name = "tableGroup2";
            table7TableGroup2.ReportItem = this.textBox97;
            table7Group4.Name = "group4";
            table7Group4.ReportItem = this.textBox98;
            this.table7.ColumnGroups.Add(table7TableGroup);
            this.table7.ColumnGroups.Add(table7TableGroup1);
            this.table7.ColumnGroups.Add(table7TableGroup2);
            this.table7.ColumnGroups.Add(table7Group4);
            this.table7.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox71,
            this.textBox73,
            this.textBox84,
            this.textBox88,
            this.textBox95,
            this.textBox96,
            this.textBox97,
            this.textBox98});
            this.table7.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(6.200000762939453D));
            this.table7.Name = "table7";
            table7DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table7DetailGroup.Name = "detailTableGroup";
            this.table7.RowGroups.Add(table7DetailGroup);
            this.table7.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.766668796539307D), Telerik.Reporting.Drawing.Unit.Inch(0.5208331346511841D));
            // 
            // textBox71
            // 
            this.textBox71.Bindings.Add(new Telerik.Reporting.Binding("Value", "=Fields.EUTParameterType.Name"));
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
            this.table4.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.HarmonicData"));
            this.table4.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D)));
            this.table4.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.28849029541015625D)));
            this.table4.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D)));
            this.table4.Body.SetCellContent(0, 0, this.textBox67);
            this.table4.Body.SetCellContent(1, 0, this.pictureBox2);
            table4TableGroup.Name = "tableGroup";
            table4TableGroup.ReportItem = this.textBox68;
            this.table4.ColumnGroups.Add(table4TableGroup);
            this.table4.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox67,
            this.pictureBox2,
            this.textBox68});
            this.table4.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(12.100000381469727D));
            this.table4.Name = "table4";
            table4Group26.Name = "group26";
            table4Group27.Name = "group27";
            table4DetailGroup.ChildGroups.Add(table4Group26);
            table4DetailGroup.ChildGroups.Add(table4Group27);
            table4DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table4DetailGroup.Name = "detailTableGroup";
            this.table4.RowGroups.Add(table4DetailGroup);
            this.table4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(5.2479171752929688D));
            // 
            // textBox67
            // 
            this.textBox67.Name = "textBox67";
            this.textBox67.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.288490355014801D));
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
            this.pictureBox2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(4.654788494110107D));
            this.pictureBox2.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.ScaleProportional;
            // 
            // table9
            // 
            this.table9.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.PhaseSpecificCurrentSpectrum"));
            this.table9.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D)));
            this.table9.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.2708330750465393D)));
            this.table9.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.5416663885116577D)));
            this.table9.Body.SetCellContent(1, 0, this.table8);
            this.table9.Body.SetCellContent(0, 0, this.textBox116);
            table9TableGroup4.Name = "tableGroup4";
            this.table9.ColumnGroups.Add(table9TableGroup4);
            this.table9.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox116,
            this.table8});
            this.table9.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.1000000387430191D), Telerik.Reporting.Drawing.Unit.Inch(17.400001525878906D));
            this.table9.Name = "table9";
            table9Group35.Name = "group35";
            table9Group28.Name = "group28";
            table9DetailGroup.ChildGroups.Add(table9Group35);
            table9DetailGroup.ChildGroups.Add(table9Group28);
            table9DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table9DetailGroup.Name = "detailTableGroup1";
            this.table9.RowGroups.Add(table9DetailGroup);
            this.table9.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.8124995231628418D));
            this.table9.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table9.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table9.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            // 
            // table8
            // 
            this.table8.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.CurrentSpectrumData"));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6345981359481812D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0510014295578003D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1092970371246338D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.190913438796997D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0659922361373901D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0493364334106445D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.9743831753730774D)));
            this.table8.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.8244786858558655D)));
            this.table8.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D)));
            this.table8.Body.SetCellContent(0, 0, this.textBox90);
            this.table8.Body.SetCellContent(0, 1, this.textBox93);
            this.table8.Body.SetCellContent(0, 2, this.textBox99);
            this.table8.Body.SetCellContent(0, 3, this.textBox100);
            this.table8.Body.SetCellContent(0, 4, this.textBox103);
            this.table8.Body.SetCellContent(0, 5, this.textBox104);
            this.table8.Body.SetCellContent(0, 6, this.textBox113);
            this.table8.Body.SetCellContent(0, 7, this.textBox115);
            table8TableGroup.Name = "tableGroup";
            table8TableGroup.ReportItem = this.textBox105;
            table8TableGroup1.Name = "tableGroup1";
            table8TableGroup1.ReportItem = this.textBox106;
            table8TableGroup2.Name = "tableGroup2";
            table8TableGroup2.ReportItem = this.textBox107;
            table8Group4.Name = "group4";
            table8Group4.ReportItem = this.textBox108;
            table8Group5.Name = "group5";
            table8Group5.ReportItem = this.textBox109;
            table8Group6.Name = "group6";
            table8Group6.ReportItem = this.textBox110;
            table8Group31.Name = "group31";
            table8Group31.ReportItem = this.textBox112;
            table8Group34.Name = "group34";
            table8Group34.ReportItem = this.textBox114;
            this.table8.ColumnGroups.Add(table8TableGroup);
            this.table8.ColumnGroups.Add(table8TableGroup1);
            this.table8.ColumnGroups.Add(table8TableGroup2);
            this.table8.ColumnGroups.Add(table8Group4);
            this.table8.ColumnGroups.Add(table8Group5);
            this.table8.ColumnGroups.Add(table8Group6);
            this.table8.ColumnGroups.Add(table8Group31);
            this.table8.ColumnGroups.Add(table8Group34);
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
            this.table8.Name = "table8";
            table8DetailGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            table8DetailGroup.Name = "detailTableGroup";
            this.table8.RowGroups.Add(table8DetailGroup);
            this.table8.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.5416663885116577D));
            // 
            // textBox90
            // 
            this.textBox90.Name = "textBox90";
            this.textBox90.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6345981359481812D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
            this.textBox90.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox90.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox90.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox90.Style.Font.Name = "Segoe UI";
            this.textBox90.Value = "= RowNumber()";
            // 
            // textBox93
            // 
            this.textBox93.Name = "textBox93";
            this.textBox93.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0510015487670898D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
            this.textBox93.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox93.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox93.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox93.Style.Font.Name = "Segoe UI";
            this.textBox93.Value = "=Fields.Frequency";
            // 
            // textBox99
            // 
            this.textBox99.Name = "textBox99";
            this.textBox99.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1092969179153442D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
            this.textBox99.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox99.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox99.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox99.Style.Font.Name = "Segoe UI";
            this.textBox99.Value = "=Fields.CurrentHarmonics";
            // 
            // textBox100
            // 
            this.textBox100.Name = "textBox100";
            this.textBox100.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.190913438796997D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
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
            this.textBox103.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0659922361373901D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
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
            this.textBox104.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.049336314201355D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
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
            this.textBox113.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9743832349777222D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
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
            this.textBox115.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.8244786858558655D), Telerik.Reporting.Drawing.Unit.Inch(0.27083316445350647D));
            this.textBox115.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox115.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox115.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox115.Style.Font.Name = "Segoe UI";
            this.textBox115.StyleName = "";
            this.textBox115.Value = "=Fields.Result";
            // 
            // textBox116
            // 
            this.textBox116.Name = "textBox116";
            this.textBox116.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.9000000953674316D), Telerik.Reporting.Drawing.Unit.Inch(0.2708330750465393D));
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
            // table10
            // 
            this.table10.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.UserData"));
            this.table10.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0418848991394043D)));
            this.table10.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.8490577936172485D)));
            this.table10.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0991307497024536D)));
            this.table10.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.909926414489746D)));
            this.table10.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184D)));
            this.table10.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D)));
        }
    }
}
