/*
 * Lays out part of the report: styled header cells, plus tables bound to TestSections, TestData
 * and WaveformData.
 */
namespace NorveRex.Views.TestStandards.AirbusABDA350.Software.Report
{
    public partial class AirbusABDA350TestReport : Telerik.Reporting.Report
    {
        #region Component Designer generated code
        /// <summary>
        /// Each column group supplies a header cell, and the null detail grouping repeats the body
        /// row once per bound item.
        /// </summary>
        private void InitializeComponentPart2()
        {
            Telerik.Reporting.TableGroup tableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup detailTableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group7 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup3 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group8 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group9 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group10 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group11 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group12 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group13 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group14 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group15 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group16 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group17 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group18 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group19 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group20 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group21 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group22 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group3 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup7 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup8 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup detailTableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup9 = new Telerik.Reporting.TableGroup();
            ((Telerik.Reporting.ReportItemBase)(this.textBox68)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox68)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox68)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox68)).Style.Font.Name = "Segoe UI";
            this.textBox68.Value = "Frequency domain: Current harmonics bar graphs";
            // 
            // textBox105
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Name = "textBox105";
            ((Telerik.Reporting.ReportItem)(this.textBox105)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.63459813594818115D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox105)).Style.Font.Name = "Segoe UI";
            this.textBox105.Value = "Harm. #";
            // 
            // textBox106
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Name = "textBox106";
            ((Telerik.Reporting.ReportItem)(this.textBox106)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0510015487670898D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox106)).Style.Font.Name = "Segoe UI";
            this.textBox106.Value = "Freq(Hz)";
            // 
            // textBox107
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Name = "textBox107";
            ((Telerik.Reporting.ReportItem)(this.textBox107)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1092969179153442D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox107)).Style.Font.Name = "Segoe UI";
            this.textBox107.Value = "Current(Amps)";
            // 
            // textBox108
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Name = "textBox108";
            ((Telerik.Reporting.ReportItem)(this.textBox108)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.190913438796997D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox108)).StyleName = "";
            this.textBox108.Value = "% of Fund";
            // 
            // textBox109
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Name = "textBox109";
            ((Telerik.Reporting.ReportItem)(this.textBox109)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0659922361373901D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox109)).StyleName = "";
            this.textBox109.Value = "Limit]";
            // 
            // textBox110
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Name = "textBox110";
            ((Telerik.Reporting.ReportItem)(this.textBox110)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.049336314201355D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox110)).StyleName = "";
            this.textBox110.Value = "V % Fund";
            // 
            // textBox112
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Name = "textBox112";
            ((Telerik.Reporting.ReportItem)(this.textBox112)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9743832349777222D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox112)).StyleName = "";
            this.textBox112.Value = "Revised Limit";
            // 
            // textBox114
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Name = "textBox114";
            ((Telerik.Reporting.ReportItem)(this.textBox114)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.8244786858558655D), Telerik.Reporting.Drawing.Unit.Inch(0.27083322405815125D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Style.BackgroundColor = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox114)).StyleName = "";
            this.textBox114.Value = "Pass / Fail";
            // 
            // textBox129
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Name = "textBox129";
            ((Telerik.Reporting.ReportItem)(this.textBox129)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418847799301147D), Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox129)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox129.Value = "Nominal Voltage:";
            // 
            // textBox130
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Name = "textBox130";
            ((Telerik.Reporting.ReportItem)(this.textBox130)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490577936172485D), Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox130)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox130.Value = "=Fields.Voltage";
            // 
            // textBox131
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Name = "textBox131";
            ((Telerik.Reporting.ReportItem)(this.textBox131)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991307497024536D), Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox131)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox131.Value = "Ambient Temp:";
            // 
            // textBox132
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Name = "textBox132";
            ((Telerik.Reporting.ReportItem)(this.textBox132)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.9099268913269043D), Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox132)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox132.Value = "=Fields.Temperature";
            // 
            // groupFooterSection1
            // 
            ((Telerik.Reporting.ReportSectionBase)(this.groupFooterSection1)).Height = Telerik.Reporting.Drawing.Unit.Inch(0.0520833320915699D);
            ((Telerik.Reporting.ReportItemBase)(this.groupFooterSection1)).Name = "groupFooterSection1";
            // 
            // groupHeaderSection1
            // 
            ((Telerik.Reporting.ReportSectionBase)(this.groupHeaderSection1)).Height = Telerik.Reporting.Drawing.Unit.Inch(18.80000114440918D);
            ((Telerik.Reporting.ReportItemBase)(this.groupHeaderSection1)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox19,
            this.table1,
            this.textBox1,
            this.table2,
            this.table3,
            this.table5,
            this.table6,
            this.textBox101,
            this.table7,
            this.table4,
            this.table9,
            this.table10,
            this.textBox133,
            this.textBox119,
            this.textBox122});
            ((Telerik.Reporting.ReportItemBase)(this.groupHeaderSection1)).Name = "groupHeaderSection1";
            // 
            // textBox19
            // 
            ((Telerik.Reporting.ReportItem)(this.textBox19)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(3.90000057220459D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Name = "textBox19";
            ((Telerik.Reporting.ReportItem)(this.textBox19)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox19.Value = "Test Selection Table";
            // 
            // table1
            // 
            this.table1.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestSections"));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.5277751088142395D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.7424864172935486D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(2.979642152786255D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.9904439449310303D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3298264741897583D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3298264741897583D)));
            this.table1.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D)));
            this.table1.Body.SetCellContent(0, 0, this.textBox26);
            this.table1.Body.SetCellContent(0, 1, this.textBox39);
            this.table1.Body.SetCellContent(0, 2, this.textBox41);
            this.table1.Body.SetCellContent(0, 3, this.textBox43);
            this.table1.Body.SetCellContent(0, 4, this.textBox45);
            this.table1.Body.SetCellContent(0, 5, this.textBox47);
            tableGroup.Name = "tableGroup";
            tableGroup.ReportItem = this.textBox25;
            tableGroup1.Name = "tableGroup1";
            tableGroup1.ReportItem = this.textBox27;
            tableGroup2.Name = "tableGroup2";
            tableGroup2.ReportItem = this.textBox40;
            group4.Name = "group4";
            group4.ReportItem = this.textBox42;
            group5.Name = "group5";
            group5.ReportItem = this.textBox44;
            group6.Name = "group6";
            group6.ReportItem = this.textBox46;
            this.table1.ColumnGroups.Add(tableGroup);
            this.table1.ColumnGroups.Add(tableGroup1);
            this.table1.ColumnGroups.Add(tableGroup2);
            this.table1.ColumnGroups.Add(group4);
            this.table1.ColumnGroups.Add(group5);
            this.table1.ColumnGroups.Add(group6);
            this.table1.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox26,
            this.textBox39,
            this.textBox41,
            this.textBox43,
            this.textBox45,
            this.textBox47,
            this.textBox25,
            this.textBox27,
            this.textBox40,
            this.textBox42,
            this.textBox44,
            this.textBox46});
            ((Telerik.Reporting.ReportItem)(this.table1)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(4.199999809265137D));
            ((Telerik.Reporting.ReportItemBase)(this.table1)).Name = "table1";
            detailTableGroup.Groupings.Add(new Telerik.Reporting.Grouping(null));
            detailTableGroup.Name = "detailTableGroup";
            this.table1.RowGroups.Add(detailTableGroup);
            ((Telerik.Reporting.ReportItem)(this.table1)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.900000095367432D), Telerik.Reporting.Drawing.Unit.Inch(0.5208331346511841D));
            // 
            // textBox26
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Name = "textBox26";
            ((Telerik.Reporting.ReportItem)(this.textBox26)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.5277751088142395D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.Font.Name = "Segoe UI";
            this.textBox26.Value = "= RowNumber()";
            // 
            // textBox39
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Name = "textBox39";
            ((Telerik.Reporting.ReportItem)(this.textBox39)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.7424865365028381D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.Font.Name = "Segoe UI";
            this.textBox39.Value = "=Fields.TestName";
            // 
            // textBox41
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Name = "textBox41";
            ((Telerik.Reporting.ReportItem)(this.textBox41)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(2.979642152786255D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.Font.Name = "Segoe UI";
            this.textBox41.Value = "=Fields.Subject";
            // 
            // textBox43
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Name = "textBox43";
            ((Telerik.Reporting.ReportItem)(this.textBox43)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9904439449310303D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).StyleName = "";
            this.textBox43.Value = "=Fields.SectionName";
            // 
            // textBox45
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Name = "textBox45";
            ((Telerik.Reporting.ReportItem)(this.textBox45)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3298264741897583D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).StyleName = "";
            this.textBox45.Value = "=Fields.TestLimit";
            // 
            // textBox47
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Name = "textBox47";
            ((Telerik.Reporting.ReportItem)(this.textBox47)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3298264741897583D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).StyleName = "";
            this.textBox47.Value = "=Fields.Comment";
            // 
            // textBox1
            // 
            ((Telerik.Reporting.ReportItem)(this.textBox1)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(4.799999713897705D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Name = "textBox1";
            ((Telerik.Reporting.ReportItem)(this.textBox1)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.804127216339111D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox1.Value = "Test Sequencial Deails";
            // 
            // table2
            // 
            this.table2.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestData"));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4390299320220947D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6176378726959229D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.7098218202590942D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4263545572757721D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.44940096139907837D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.472447007894516D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4258934557437897D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.448017418384552D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.470142126083374D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4258933663368225D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.448017418384552D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.470142126083374D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.5127773880958557D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.21008704602718353D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.21008732914924622D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1475833654403687D)));
            this.table2.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041653752326965D)));
            this.table2.Body.SetCellContent(0, 0, this.textBox3);
            this.table2.Body.SetCellContent(0, 1, this.textBox5);
            this.table2.Body.SetCellContent(0, 2, this.textBox6);
            this.table2.Body.SetCellContent(0, 3, this.textBox7);
            this.table2.Body.SetCellContent(0, 4, this.textBox8);
            this.table2.Body.SetCellContent(0, 5, this.textBox9);
            this.table2.Body.SetCellContent(0, 6, this.textBox23);
            this.table2.Body.SetCellContent(0, 7, this.textBox21);
            this.table2.Body.SetCellContent(0, 8, this.textBox30);
            this.table2.Body.SetCellContent(0, 9, this.textBox24);
            this.table2.Body.SetCellContent(0, 10, this.textBox38);
            this.table2.Body.SetCellContent(0, 11, this.textBox34);
            this.table2.Body.SetCellContent(0, 12, this.textBox53);
            this.table2.Body.SetCellContent(0, 13, this.textBox56);
            this.table2.Body.SetCellContent(0, 14, this.textBox59);
            this.table2.Body.SetCellContent(0, 15, this.textBox62);
            group7.Name = "group7";
            group7.ReportItem = this.textBox10;
            tableGroup3.ChildGroups.Add(group7);
            tableGroup3.Name = "tableGroup";
            tableGroup3.ReportItem = this.textBox49;
            group8.Name = "group8";
            group8.ReportItem = this.textBox11;
            group9.Name = "group9";
            group9.ReportItem = this.textBox12;
            tableGroup4.ChildGroups.Add(group8);
            tableGroup4.ChildGroups.Add(group9);
            tableGroup4.Name = "tableGroup1";
            tableGroup4.ReportItem = this.textBox50;
            group10.Name = "group10";
            group10.ReportItem = this.textBox14;
            group11.Name = "group11";
            group11.ReportItem = this.textBox16;
            group12.Name = "group12";
            group12.ReportItem = this.textBox48;
            tableGroup5.ChildGroups.Add(group10);
            tableGroup5.ChildGroups.Add(group11);
            tableGroup5.ChildGroups.Add(group12);
            tableGroup5.Name = "group4";
            tableGroup5.ReportItem = this.textBox52;
            group13.Name = "group2";
            group13.ReportItem = this.textBox31;
            group14.Name = "group15";
            group14.ReportItem = this.textBox20;
            group15.Name = "group13";
            group15.ReportItem = this.textBox29;
            group1.ChildGroups.Add(group13);
            group1.ChildGroups.Add(group14);
            group1.ChildGroups.Add(group15);
            group1.Name = "group1";
            group1.ReportItem = this.textBox22;
            group16.Name = "group19";
            group16.ReportItem = this.textBox32;
            group17.Name = "group17";
            group17.ReportItem = this.textBox37;
            group18.Name = "group14";
            group18.ReportItem = this.textBox33;
            tableGroup6.ChildGroups.Add(group16);
            tableGroup6.ChildGroups.Add(group17);
            tableGroup6.ChildGroups.Add(group18);
            tableGroup6.Name = "group18";
            tableGroup6.ReportItem = this.textBox18;
            group19.Name = "group16";
            group19.ReportItem = this.textBox51;
            group3.ChildGroups.Add(group19);
            group3.Name = "group3";
            group3.ReportItem = this.textBox28;
            group20.Name = "group21";
            group20.ReportItem = this.textBox55;
            tableGroup7.ChildGroups.Add(group20);
            tableGroup7.Name = "group20";
            tableGroup7.ReportItem = this.textBox54;
            group21.Name = "group23";
            group21.ReportItem = this.textBox58;
            group2.ChildGroups.Add(group21);
            group2.Name = "group22";
            group2.ReportItem = this.textBox57;
            group22.Name = "group25";
            group22.ReportItem = this.textBox61;
            tableGroup8.ChildGroups.Add(group22);
            tableGroup8.Name = "group24";
            tableGroup8.ReportItem = this.textBox60;
            this.table2.ColumnGroups.Add(tableGroup3);
            this.table2.ColumnGroups.Add(tableGroup4);
            this.table2.ColumnGroups.Add(tableGroup5);
            this.table2.ColumnGroups.Add(group1);
            this.table2.ColumnGroups.Add(tableGroup6);
            this.table2.ColumnGroups.Add(group3);
            this.table2.ColumnGroups.Add(tableGroup7);
            this.table2.ColumnGroups.Add(group2);
            this.table2.ColumnGroups.Add(tableGroup8);
            this.table2.ColumnHeadersPrintOnEveryPage = true;
            this.table2.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox3,
            this.textBox5,
            this.textBox6,
            this.textBox7,
            this.textBox8,
            this.textBox9,
            this.textBox23,
            this.textBox21,
            this.textBox30,
            this.textBox24,
            this.textBox38,
            this.textBox34,
            this.textBox53,
            this.textBox56,
            this.textBox59,
            this.textBox62,
            this.textBox49,
            this.textBox10,
            this.textBox50,
            this.textBox11,
            this.textBox12,
            this.textBox52,
            this.textBox14,
            this.textBox16,
            this.textBox48,
            this.textBox22,
            this.textBox31,
            this.textBox20,
            this.textBox29,
            this.textBox18,
            this.textBox32,
            this.textBox37,
            this.textBox33,
            this.textBox28,
            this.textBox51,
            this.textBox54,
            this.textBox55,
            this.textBox57,
            this.textBox58,
            this.textBox60,
            this.textBox61});
            ((Telerik.Reporting.ReportItem)(this.table2)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(5.099999904632568D));
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Name = "table2";
            detailTableGroup1.Groupings.Add(new Telerik.Reporting.Grouping(null));
            detailTableGroup1.Name = "detailTableGroup";
            this.table2.RowGroups.Add(detailTableGroup1);
            ((Telerik.Reporting.ReportItem)(this.table2)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.883333206176758D), Telerik.Reporting.Drawing.Unit.Inch(0.7499998807907104D));
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Style.Color = System.Drawing.Color.Transparent;
            // 
            // textBox3
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Name = "textBox3";
            ((Telerik.Reporting.ReportItem)(this.textBox3)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4390298128128052D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.Font.Name = "Segoe UI";
            this.textBox3.Value = "= RowNumber()";
            // 
            // textBox5
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Name = "textBox5";
            ((Telerik.Reporting.ReportItem)(this.textBox5)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6176379323005676D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.Font.Name = "Segoe UI";
            this.textBox5.Value = "=Fields.Frequency";
            // 
            // textBox6
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Name = "textBox6";
            ((Telerik.Reporting.ReportItem)(this.textBox6)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.7098217606544495D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.Font.Name = "Segoe UI";
            this.textBox6.Value = "=Fields.FrequencySlew";
            // 
            // textBox7
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Name = "textBox7";
            ((Telerik.Reporting.ReportItem)(this.textBox7)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4263545274734497D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).StyleName = "";
            this.textBox7.Value = "=Fields.VoltageA";
            // 
            // textBox8
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Name = "textBox8";
            ((Telerik.Reporting.ReportItem)(this.textBox8)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.44940096139907837D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).StyleName = "";
            this.textBox8.Value = "=Fields.VoltageSlewA";
            // 
            // textBox9
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Name = "textBox9";
            ((Telerik.Reporting.ReportItem)(this.textBox9)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4724470376968384D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).StyleName = "";
            this.textBox9.Value = "=Fields.FunctionA";
            // 
            // textBox23
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Name = "textBox23";
            ((Telerik.Reporting.ReportItem)(this.textBox23)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4258934557437897D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).StyleName = "";
            this.textBox23.Value = "=Fields.VoltageB";
            // 
            // textBox21
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Name = "textBox21";
            ((Telerik.Reporting.ReportItem)(this.textBox21)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.448017418384552D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).StyleName = "";
            this.textBox21.Value = "=Fields.VoltageSlewB";
            // 
            // textBox30
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Name = "textBox30";
            ((Telerik.Reporting.ReportItem)(this.textBox30)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.47014209628105164D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).StyleName = "";
            this.textBox30.Value = "=Fields.FunctionB";
            // 
            // textBox24
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Name = "textBox24";
            ((Telerik.Reporting.ReportItem)(this.textBox24)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4258933663368225D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).StyleName = "";
            this.textBox24.Value = "=Fields.VoltageC";
            // 
            // textBox38
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Name = "textBox38";
            ((Telerik.Reporting.ReportItem)(this.textBox38)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.448017418384552D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).StyleName = "";
            this.textBox38.Value = "=Fields.VoltageSlewC";
            // 
            // textBox34
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Name = "textBox34";
            ((Telerik.Reporting.ReportItem)(this.textBox34)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.47014209628105164D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).StyleName = "";
            this.textBox34.Value = "=Fields.FunctionC";
            // 
            // textBox53
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Name = "textBox53";
            ((Telerik.Reporting.ReportItem)(this.textBox53)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.5127773880958557D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).StyleName = "";
            this.textBox53.Value = "=Fields.DwellTime";
            // 
            // textBox56
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Name = "textBox56";
            ((Telerik.Reporting.ReportItem)(this.textBox56)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.21008704602718353D), Telerik.Reporting.Drawing.Unit.Inch(0.26041653752326965D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).StyleName = "";
            this.textBox56.Value = "=Fields.Repeat";
            // 
            // textBox59
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Name = "textBox59";
            ((Telerik.Reporting.ReportItem)(this.textBox59)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.21008732914924622D), Telerik.Reporting.Drawing.Unit.Inch(0.26041653752326965D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).StyleName = "";
            this.textBox59.Value = "=Fields.Link";
            // 
            // textBox62
            // 
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Name = "textBox62";
            ((Telerik.Reporting.ReportItem)(this.textBox62)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1475833654403687D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).StyleName = "";
            this.textBox62.Value = "=Fields.Comment";
            // 
            // table3
            // 
            this.table3.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.WaveformData"));
            this.table3.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.900000095367432D)));
            this.table3.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.28849050402641296D)));
            this.table3.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D)));
            this.table3.Body.SetCellContent(0, 0, this.textBox63);
            this.table3.Body.SetCellContent(1, 0, this.pictureBox1);
            tableGroup9.Name = "tableGroup";
            tableGroup9.ReportItem = this.textBox69;
            this.table3.ColumnGroups.Add(tableGroup9);
            this.table3.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox63,
            this.pictureBox1,
            this.textBox69});
            ((Telerik.Reporting.ReportItem)(this.table3)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672D), Telerik.Reporting.Drawing.Unit.Inch(6.800000190734863D));
            this.table3.Name = "table3";
        }
        #endregion
    }
}
