using System.Collections.Generic;
using System.Drawing;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace NorveRex.Views.TestStandards.DO160.Software.Report
{
    public partial class Do160TestReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Required method for telerik Reporting designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart2()
        {
            Telerik.Reporting.TableGroup tableGroup = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup detailTableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group7 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup3 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group8 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group9 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group10 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group11 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group12 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group4_2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group15 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group13 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group19 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group17 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group14 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group18 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group16 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group3 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group21 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group20 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group23 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group22 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group25 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group24 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup detailTableGroup2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup5 = new Telerik.Reporting.TableGroup();

            this.textBox68.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox68.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox68.Style.Font.Bold = true;
            this.textBox68.Style.Font.Name = "Segoe UI";
            this.textBox68.Value = "Frequency domain: Current harmonics bar graphs";
            // 
            // textBox105
            // 
            this.textBox105.Name = "textBox105";
            this.textBox105.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6300795674324036D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox105.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox105.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox105.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox105.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox105.Style.Font.Bold = true;
            this.textBox105.Style.Font.Name = "Segoe UI";
            this.textBox105.Value = "Harm. #";
            // 
            // textBox106
            // 
            this.textBox106.Name = "textBox106";
            this.textBox106.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0435181856155396D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox106.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox106.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox106.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox106.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox106.Style.Font.Bold = true;
            this.textBox106.Style.Font.Name = "Segoe UI";
            this.textBox106.Value = "Freq(Hz)";
            // 
            // textBox107
            // 
            this.textBox107.Name = "textBox107";
            this.textBox107.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1013984680175781D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox107.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox107.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox107.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox107.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox107.Style.Font.Bold = true;
            this.textBox107.Style.Font.Name = "Segoe UI";
            this.textBox107.Value = "Current(Amps)";
            // 
            // textBox108
            // 
            this.textBox108.Name = "textBox108";
            this.textBox108.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.182433843612671D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox108.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox108.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox108.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox108.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox108.Style.Font.Bold = true;
            this.textBox108.Style.Font.Name = "Segoe UI";
            this.textBox108.StyleName = "";
            this.textBox108.Value = "% of Fund";
            // 
            // textBox109
            // 
            this.textBox109.Name = "textBox109";
            this.textBox109.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0584020614624023D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox109.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox109.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox109.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox109.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox109.Style.Font.Bold = true;
            this.textBox109.Style.Font.Name = "Segoe UI";
            this.textBox109.StyleName = "";
            this.textBox109.Value = "Limit]";
            // 
            // textBox110
            // 
            this.textBox110.Name = "textBox110";
            this.textBox110.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418646335601807D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox110.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox110.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox110.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox110.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox110.Style.Font.Bold = true;
            this.textBox110.Style.Font.Name = "Segoe UI";
            this.textBox110.StyleName = "";
            this.textBox110.Value = "V % Fund";
            // 
            // textBox112
            // 
            this.textBox112.Name = "textBox112";
            this.textBox112.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9674453735351562D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox112.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox112.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox112.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox112.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox112.Style.Font.Bold = true;
            this.textBox112.Style.Font.Name = "Segoe UI";
            this.textBox112.StyleName = "";
            this.textBox112.Value = "Revised Limit";
            // 
            // textBox114
            // 
            this.textBox114.Name = "textBox114";
            this.textBox114.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.8186082243919373D), Telerik.Reporting.Drawing.Unit.Inch(0.27083325386047363D));
            this.textBox114.Style.BackgroundColor = System.Drawing.Color.Silver;
            this.textBox114.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.textBox114.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox114.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox114.Style.Font.Bold = true;
            this.textBox114.Style.Font.Name = "Segoe UI";
            this.textBox114.StyleName = "";
            this.textBox114.Value = "Pass / Fail";
            // 
            // textBox129
            // 
            this.textBox129.Name = "textBox129";
            this.textBox129.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2833346128463745D), Telerik.Reporting.Drawing.Unit.Inch(0.2999999523162842D));
            this.textBox129.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox129.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox129.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox129.Style.Font.Name = "Segoe UI";
            this.textBox129.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox129.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox129.Value = "Nominal Voltage:";
            // 
            // textBox130
            // 
            this.textBox130.Name = "textBox130";
            this.textBox130.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3770827054977417D), Telerik.Reporting.Drawing.Unit.Inch(0.2999999225139618D));
            this.textBox130.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox130.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox130.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox130.Style.Font.Bold = true;
            this.textBox130.Style.Font.Name = "Segoe UI";
            this.textBox130.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox130.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox130.Value = "=Fields.Voltage";
            // 
            // textBox131
            // 
            this.textBox131.Name = "textBox131";
            this.textBox131.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0124995708465576D), Telerik.Reporting.Drawing.Unit.Inch(0.2999999523162842D));
            this.textBox131.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox131.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox131.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox131.Style.Font.Name = "Segoe UI";
            this.textBox131.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox131.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox131.Value = "Ambient Temp:";
            // 
            // textBox132
            // 
            this.textBox132.Name = "textBox132";
            this.textBox132.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.127083778381348D), Telerik.Reporting.Drawing.Unit.Inch(0.29999998211860657D));
            this.textBox132.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox132.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox132.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox132.Style.Font.Bold = true;
            this.textBox132.Style.Font.Name = "Segoe UI";
            this.textBox132.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox132.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox132.Value = "=Fields.Temperature";
            // 
            // groupFooterSection1
            // 
            this.groupFooterSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.0520833320915699D);
            this.groupFooterSection1.Name = "groupFooterSection1";
            // 
            // groupHeaderSection1
            // 
            this.groupHeaderSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(19.30000114440918D);
            this.groupHeaderSection1.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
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
            this.groupHeaderSection1.Name = "groupHeaderSection1";
            // 
            // textBox19
            // 
            this.textBox19.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(4D));
            this.textBox19.Name = "textBox19";
            this.textBox19.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            this.textBox19.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox19.Style.Font.Bold = true;
            this.textBox19.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox19.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox19.Value = "Test Selection Table";
            // 
            // table1
            // 
            this.table1.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestSections"));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.41117262840270996D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.7650665640830994D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.135326862335205D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3767122030258179D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1905579566955566D)));
            this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(2.921163320541382D)));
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
            this.table1.KeepTogether = false;
            this.table1.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(4.299999713897705D));
            this.table1.Name = "table1";
            detailTableGroup1.Groupings.Add(new Telerik.Reporting.Grouping(null));
            detailTableGroup1.Name = "detailTableGroup";
            this.table1.RowGroups.Add(detailTableGroup1);
            this.table1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.799999713897705D), Telerik.Reporting.Drawing.Unit.Inch(0.5208331346511841D));
            // 
            // textBox26
            // 
            this.textBox26.Name = "textBox26";
            this.textBox26.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.41117265820503235D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox26.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox26.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox26.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox26.Style.Font.Name = "Segoe UI";
            this.textBox26.Value = "= RowNumber()";
            // 
            // textBox39
            // 
            this.textBox39.Name = "textBox39";
            this.textBox39.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.7650665640830994D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox39.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox39.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox39.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox39.Style.Font.Name = "Segoe UI";
            this.textBox39.Value = "=Fields.TestName";
            // 
            // textBox41
            // 
            this.textBox41.Name = "textBox41";
            this.textBox41.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.135326862335205D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox41.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox41.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox41.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox41.Style.Font.Name = "Segoe UI";
            this.textBox41.Value = "=Fields.Subject";
            // 
            // textBox43
            // 
            this.textBox43.Name = "textBox43";
            this.textBox43.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3767123222351074D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox43.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox43.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox43.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox43.Style.Font.Name = "Segoe UI";
            this.textBox43.StyleName = "";
            this.textBox43.Value = "=Fields.SectionName";
            // 
            // textBox45
            // 
            this.textBox45.Name = "textBox45";
            this.textBox45.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1905580759048462D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox45.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox45.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox45.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox45.Style.Font.Name = "Segoe UI";
            this.textBox45.StyleName = "";
            this.textBox45.Value = "=Fields.TestLimit";
            // 
            // textBox47
            // 
            this.textBox47.Name = "textBox47";
            this.textBox47.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(2.921163320541382D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            this.textBox47.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox47.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox47.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox47.Style.Font.Name = "Segoe UI";
            this.textBox47.StyleName = "";
            this.textBox47.Value = "=Fields.Comment";
            // 
            // textBox1
            // 
            this.textBox1.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(4.90000057220459D));
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.804127216339111D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            this.textBox1.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox1.Style.Font.Bold = true;
            this.textBox1.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox1.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox1.Value = "Test Sequencial Deails";
            // 
            // table2
            // 
            this.table2.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestData"));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.39944326877593994D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.43426722288131714D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4383626878261566D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.5981408953666687D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.381008118391037D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.3851054608821869D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6096120476722717D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.3908393681049347D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.38100746273994446D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6096120476722717D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4277114272117615D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.39329794049263D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.5919954180717468D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.2253263145685196D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.22532673180103302D)));
            this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3089425563812256D)));
            this.table2.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D)));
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
            group4_2.ChildGroups.Add(group10);
            group4_2.ChildGroups.Add(group11);
            group4_2.ChildGroups.Add(group12);
            group4_2.Name = "group4";
            group4_2.ReportItem = this.textBox52;
            group2.Name = "group2";
            group2.ReportItem = this.textBox31;
            group15.Name = "group15";
            group15.ReportItem = this.textBox20;
            group13.Name = "group13";
            group13.ReportItem = this.textBox29;
            group1.ChildGroups.Add(group2);
            group1.ChildGroups.Add(group15);
            group1.ChildGroups.Add(group13);
            group1.Name = "group1";
            group1.ReportItem = this.textBox22;
            group19.Name = "group19";
            group19.ReportItem = this.textBox32;
            group17.Name = "group17";
            group17.ReportItem = this.textBox37;
            group14.Name = "group14";
            group14.ReportItem = this.textBox33;
            group18.ChildGroups.Add(group19);
            group18.ChildGroups.Add(group17);
            group18.ChildGroups.Add(group14);
            group18.Name = "group18";
            group18.ReportItem = this.textBox18;
            group16.Name = "group16";
            group16.ReportItem = this.textBox51;
            group3.ChildGroups.Add(group16);
            group3.Name = "group3";
            group3.ReportItem = this.textBox28;
            group21.Name = "group21";
            group21.ReportItem = this.textBox55;
            group20.ChildGroups.Add(group21);
            group20.Name = "group20";
            group20.ReportItem = this.textBox54;
            group23.Name = "group23";
            group23.ReportItem = this.textBox58;
            group22.ChildGroups.Add(group23);
            group22.Name = "group22";
            group22.ReportItem = this.textBox57;
            group25.Name = "group25";
            group25.ReportItem = this.textBox61;
            group24.ChildGroups.Add(group25);
            group24.Name = "group24";
            group24.ReportItem = this.textBox60;
            this.table2.ColumnGroups.Add(tableGroup3);
            this.table2.ColumnGroups.Add(tableGroup4);
            this.table2.ColumnGroups.Add(group4_2);
            this.table2.ColumnGroups.Add(group1);
            this.table2.ColumnGroups.Add(group18);
            this.table2.ColumnGroups.Add(group3);
            this.table2.ColumnGroups.Add(group20);
            this.table2.ColumnGroups.Add(group22);
            this.table2.ColumnGroups.Add(group24);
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
            this.table2.KeepTogether = false;
            this.table2.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(5.200000762939453D));
            this.table2.Name = "table2";
            detailTableGroup2.Groupings.Add(new Telerik.Reporting.Grouping(null));
            detailTableGroup2.Name = "detailTableGroup";
            this.table2.RowGroups.Add(detailTableGroup2);
            this.table2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.799999237060547D), Telerik.Reporting.Drawing.Unit.Inch(0.7499998807907104D));
            this.table2.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table2.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.table2.Style.Color = System.Drawing.Color.Transparent;
            // 
            // textBox3
            // 
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.39944326877593994D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox3.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox3.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox3.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox3.Style.Color = System.Drawing.Color.Black;
            this.textBox3.Style.Font.Name = "Segoe UI";
            this.textBox3.Value = "= RowNumber()";
            // 
            // textBox5
            // 
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.43426722288131714D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox5.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox5.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox5.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox5.Style.Color = System.Drawing.Color.Black;
            this.textBox5.Style.Font.Name = "Segoe UI";
            this.textBox5.Value = "=Fields.Frequency";
            // 
            // textBox6
            // 
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.438362717628479D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox6.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox6.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox6.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox6.Style.Color = System.Drawing.Color.Black;
            this.textBox6.Style.Font.Name = "Segoe UI";
            this.textBox6.Value = "=Fields.FrequencySlew";
            // 
            // textBox7
            // 
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.5981408953666687D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox7.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox7.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox7.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox7.Style.Color = System.Drawing.Color.Black;
            this.textBox7.Style.Font.Name = "Segoe UI";
            this.textBox7.StyleName = "";
            this.textBox7.Value = "=Fields.VoltageA";
            // 
            // textBox8
            // 
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.381008118391037D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox8.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox8.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox8.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox8.Style.Color = System.Drawing.Color.Black;
            this.textBox8.Style.Font.Name = "Segoe UI";
            this.textBox8.StyleName = "";
            this.textBox8.Value = "=Fields.VoltageSlewA";
            // 
            // textBox9
            // 
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.3851054608821869D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox9.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox9.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox9.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox9.Style.Color = System.Drawing.Color.Black;
            this.textBox9.Style.Font.Name = "Segoe UI";
            this.textBox9.StyleName = "";
            this.textBox9.Value = "=Fields.FunctionA";
            // 
            // textBox23
            // 
            this.textBox23.Name = "textBox23";
            this.textBox23.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6096121072769165D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox23.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox23.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox23.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox23.Style.Color = System.Drawing.Color.Black;
            this.textBox23.Style.Font.Name = "Segoe UI";
            this.textBox23.StyleName = "";
            this.textBox23.Value = "=Fields.VoltageB";
            // 
            // textBox21
            // 
            this.textBox21.Name = "textBox21";
            this.textBox21.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.3908393681049347D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox21.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox21.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox21.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox21.Style.Color = System.Drawing.Color.Black;
            this.textBox21.Style.Font.Name = "Segoe UI";
            this.textBox21.StyleName = "";
            this.textBox21.Value = "=Fields.VoltageSlewB";
            // 
            // textBox30
            // 
            this.textBox30.Name = "textBox30";
            this.textBox30.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.38100746273994446D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox30.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox30.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox30.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox30.Style.Color = System.Drawing.Color.Black;
            this.textBox30.Style.Font.Name = "Segoe UI";
            this.textBox30.StyleName = "";
            this.textBox30.Value = "=Fields.FunctionB";
            // 
            // textBox24
            // 
            this.textBox24.Name = "textBox24";
            this.textBox24.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6096121072769165D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox24.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox24.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox24.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox24.Style.Color = System.Drawing.Color.Black;
            this.textBox24.Style.Font.Name = "Segoe UI";
            this.textBox24.StyleName = "";
            this.textBox24.Value = "=Fields.VoltageC";
            // 
            // textBox38
            // 
            this.textBox38.Name = "textBox38";
            this.textBox38.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4277114272117615D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox38.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox38.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox38.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox38.Style.Color = System.Drawing.Color.Black;
            this.textBox38.Style.Font.Name = "Segoe UI";
            this.textBox38.StyleName = "";
            this.textBox38.Value = "=Fields.VoltageSlewC";
            // 
            // textBox34
            // 
            this.textBox34.Name = "textBox34";
            this.textBox34.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.39329794049263D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox34.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox34.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox34.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox34.Style.Color = System.Drawing.Color.Black;
            this.textBox34.Style.Font.Name = "Segoe UI";
            this.textBox34.StyleName = "";
            this.textBox34.Value = "=Fields.FunctionC";
            // 
            // textBox53
            // 
            this.textBox53.Name = "textBox53";
            this.textBox53.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.5919954776763916D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox53.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox53.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox53.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox53.Style.Color = System.Drawing.Color.Black;
            this.textBox53.Style.Font.Name = "Segoe UI";
            this.textBox53.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox53.StyleName = "";
            this.textBox53.Value = "=Fields.DwellTime";
            // 
            // textBox56
            // 
            this.textBox56.Name = "textBox56";
            this.textBox56.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.2253263145685196D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox56.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox56.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox56.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox56.Style.Color = System.Drawing.Color.Black;
            this.textBox56.Style.Font.Name = "Segoe UI";
            this.textBox56.StyleName = "";
            this.textBox56.Value = "=Fields.Repeat";
            // 
            // textBox59
            // 
            this.textBox59.Name = "textBox59";
            this.textBox59.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.22532673180103302D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox59.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox59.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox59.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox59.Style.Color = System.Drawing.Color.Black;
            this.textBox59.Style.Font.Name = "Segoe UI";
            this.textBox59.StyleName = "";
            this.textBox59.Value = "=Fields.Link";
            // 
            // textBox62
            // 
            this.textBox62.Name = "textBox62";
            this.textBox62.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3089426755905151D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            this.textBox62.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox62.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            this.textBox62.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox62.Style.Color = System.Drawing.Color.Black;
            this.textBox62.Style.Font.Name = "Segoe UI";
            this.textBox62.StyleName = "";
            this.textBox62.Value = "=Fields.Comment";
            // 
            // table3
            // 
            this.table3.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields.WaveformData"));
            this.table3.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.837500095367432D)));
            this.table3.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.28849050402641296D)));
            this.table3.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(4.654789447784424D)));
            this.table3.Body.SetCellContent(0, 0, this.textBox63);
            this.table3.Body.SetCellContent(1, 0, this.pictureBox1);
            tableGroup5.Name = "tableGroup";
            tableGroup5.ReportItem = this.textBox69;
            this.table3.ColumnGroups.Add(tableGroup5);
            this.table3.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox63,
            this.pictureBox1,
            this.textBox69});
            this.table3.KeepTogether = false;
            this.table3.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(6.900001049041748D));
            this.table3.Name = "table3";
        }
    }
}
