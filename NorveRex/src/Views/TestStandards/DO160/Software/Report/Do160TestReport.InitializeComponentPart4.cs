// System
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

// Telerik
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace NorveRex.Views.TestStandards.DO160.Software.Report
{
    public partial class Do160TestReport : Telerik.Reporting.Report
    {
        //==============================================================//
        private void InitializeComponentPart4()
        {
            Telerik.Reporting.TableGroup tableGroup31 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup32 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup33 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup34 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup35 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup36 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup37 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup38 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup39 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.Group group28 = new Telerik.Reporting.Group();
            Telerik.Reporting.Drawing.StyleRule styleRule6 = new Telerik.Reporting.Drawing.StyleRule();
            Telerik.Reporting.Drawing.StyleRule styleRule7 = new Telerik.Reporting.Drawing.StyleRule();
            // 
            // table10
            // 
            this.table10.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.30208334326744080)));
            this.table10.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999980330467224)));
            this.table10.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.30000004172325134)));
            this.table10.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418)));
            this.table10.Body.SetCellContent(0, 0, this.textBox111);
            this.table10.Body.SetCellContent(1, 0, this.textBox118);
            this.table10.Body.SetCellContent(0, 3, this.textBox120);
            this.table10.Body.SetCellContent(1, 3, this.textBox121);
            this.table10.Body.SetCellContent(1, 2, this.textBox123);
            this.table10.Body.SetCellContent(0, 1, this.textBox125);
            this.table10.Body.SetCellContent(1, 1, this.textBox126);
            this.table10.Body.SetCellContent(0, 2, this.textBox128);
            this.table10.Body.SetCellContent(2, 0, this.textBox140);
            this.table10.Body.SetCellContent(2, 1, this.textBox141);
            this.table10.Body.SetCellContent(2, 2, this.textBox142);
            this.table10.Body.SetCellContent(2, 3, this.textBox143);
            this.table10.Body.SetCellContent(3, 0, this.textBox144);
            this.table10.Body.SetCellContent(3, 1, this.textBox145);
            this.table10.Body.SetCellContent(3, 2, this.textBox146);
            this.table10.Body.SetCellContent(3, 3, this.textBox147);
            tableGroup31.Name = "tableGroup4";
            tableGroup31.ReportItem = this.textBox129;
            tableGroup32.Name = "group32";
            tableGroup32.ReportItem = this.textBox130;
            tableGroup33.Name = "group33";
            tableGroup33.ReportItem = this.textBox131;
            tableGroup34.Name = "tableGroup5";
            tableGroup34.ReportItem = this.textBox132;
            this.table10.ColumnGroups.Add(tableGroup31);
            this.table10.ColumnGroups.Add(tableGroup32);
            this.table10.ColumnGroups.Add(tableGroup33);
            this.table10.ColumnGroups.Add(tableGroup34);
            this.table10.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox111,
            this.textBox125,
            this.textBox128,
            this.textBox120,
            this.textBox118,
            this.textBox126,
            this.textBox123,
            this.textBox121,
            this.textBox140,
            this.textBox141,
            this.textBox142,
            this.textBox143,
            this.textBox144,
            this.textBox145,
            this.textBox146,
            this.textBox147,
            this.textBox129,
            this.textBox130,
            this.textBox131,
            this.textBox132});
            this.table10.KeepTogether = false;
            this.table10.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000001639127731), Telerik.Reporting.Drawing.Unit.Inch(2.4000000953674316));
            this.table10.Name = "table10";
            tableGroup36.Name = "group28";
            tableGroup37.Name = "group29";
            tableGroup38.Name = "group36";
            tableGroup39.Name = "group37";
            tableGroup35.ChildGroups.Add(tableGroup36);
            tableGroup35.ChildGroups.Add(tableGroup37);
            tableGroup35.ChildGroups.Add(tableGroup38);
            tableGroup35.ChildGroups.Add(tableGroup39);
            tableGroup35.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup35.Name = "detailTableGroup1";
            this.table10.RowGroups.Add(tableGroup35);
            this.table10.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.8000006675720215), Telerik.Reporting.Drawing.Unit.Inch(1.5020830631256104));
            this.table10.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table10.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table10.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            // 
            // textBox111
            // 
            this.textBox111.Name = "textBox111";
            this.textBox111.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2833346128463745), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184));
            this.textBox111.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox111.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox111.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox111.Style.Font.Name = "Segoe UI";
            this.textBox111.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox111.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox111.Value = "Nominal Frequency:";
            // 
            // textBox118
            // 
            this.textBox118.Name = "textBox118";
            this.textBox118.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2833346128463745), Telerik.Reporting.Drawing.Unit.Inch(0.29999980330467224));
            this.textBox118.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox118.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox118.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox118.Style.Font.Name = "Segoe UI";
            this.textBox118.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox118.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox118.Value = "Test Site:";
            // 
            // textBox120
            // 
            this.textBox120.Name = "textBox120";
            this.textBox120.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.127083778381348), Telerik.Reporting.Drawing.Unit.Inch(0.30208334326744080));
            this.textBox120.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox120.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox120.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox120.Style.Font.Bold = true;
            this.textBox120.Style.Font.Name = "Segoe UI";
            this.textBox120.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox120.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox120.Value = "=Fields.Humidity";
            // 
            // textBox121
            // 
            this.textBox121.Name = "textBox121";
            this.textBox121.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.127083778381348), Telerik.Reporting.Drawing.Unit.Inch(0.29999980330467224));
            this.textBox121.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox121.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox121.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox121.Style.Font.Bold = true;
            this.textBox121.Style.Font.Name = "Segoe UI";
            this.textBox121.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox121.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox121.Value = "=Fields.Pressure";
            // 
            // textBox123
            // 
            this.textBox123.Name = "textBox123";
            this.textBox123.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0124995708465576), Telerik.Reporting.Drawing.Unit.Inch(0.29999980330467224));
            this.textBox123.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox123.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox123.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox123.Style.Font.Name = "Segoe UI";
            this.textBox123.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox123.StyleName = "";
            this.textBox123.Value = "Pressure:";
            // 
            // textBox125
            // 
            this.textBox125.Name = "textBox125";
            this.textBox125.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3770827054977417), Telerik.Reporting.Drawing.Unit.Inch(0.302083283662796));
            this.textBox125.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox125.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox125.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox125.Style.Font.Bold = true;
            this.textBox125.Style.Font.Name = "Segoe UI";
            this.textBox125.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox125.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox125.Value = "=Fields.Frequency";
            // 
            // textBox126
            // 
            this.textBox126.Name = "textBox126";
            this.textBox126.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3770827054977417), Telerik.Reporting.Drawing.Unit.Inch(0.29999977350234985));
            this.textBox126.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox126.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox126.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox126.Style.Font.Bold = true;
            this.textBox126.Style.Font.Name = "Segoe UI";
            this.textBox126.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox126.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox126.Value = "=Fields.TestSite";
            // 
            // textBox128
            // 
            this.textBox128.Name = "textBox128";
            this.textBox128.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0124995708465576), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184));
            this.textBox128.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox128.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox128.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox128.Style.Font.Name = "Segoe UI";
            this.textBox128.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox128.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox128.Value = "Humidity:";
            // 
            // textBox140
            // 
            this.textBox140.Name = "textBox140";
            this.textBox140.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2833346128463745), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox140.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox140.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox140.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox140.Style.Font.Name = "Segoe UI";
            this.textBox140.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox140.StyleName = "";
            this.textBox140.Value = "Tested By:";
            // 
            // textBox141
            // 
            this.textBox141.Name = "textBox141";
            this.textBox141.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3770827054977417), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox141.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox141.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox141.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox141.Style.Font.Bold = true;
            this.textBox141.Style.Font.Name = "Segoe UI";
            this.textBox141.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox141.StyleName = "";
            this.textBox141.Value = "=Fields.TestedBy";
            // 
            // textBox142
            // 
            this.textBox142.Name = "textBox142";
            this.textBox142.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0124995708465576), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox142.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox142.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox142.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox142.Style.Font.Name = "Segoe UI";
            this.textBox142.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox142.StyleName = "";
            this.textBox142.Value = "Input:";
            // 
            // textBox143
            // 
            this.textBox143.Name = "textBox143";
            this.textBox143.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.127083778381348), Telerik.Reporting.Drawing.Unit.Inch(0.30000004172325134));
            this.textBox143.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox143.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox143.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox143.Style.Font.Bold = true;
            this.textBox143.Style.Font.Name = "Segoe UI";
            this.textBox143.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox143.StyleName = "";
            this.textBox143.Value = "=Fields.Input";
            // 
            // textBox144
            // 
            this.textBox144.Name = "textBox144";
            this.textBox144.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2833346128463745), Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418));
            this.textBox144.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox144.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox144.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox144.Style.Font.Name = "Segoe UI";
            this.textBox144.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox144.StyleName = "";
            this.textBox144.Value = "EUT:";
            // 
            // textBox145
            // 
            this.textBox145.Name = "textBox145";
            this.textBox145.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3770827054977417), Telerik.Reporting.Drawing.Unit.Inch(0.2999999225139618));
            this.textBox145.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox145.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox145.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox145.Style.Font.Bold = true;
            this.textBox145.Style.Font.Name = "Segoe UI";
            this.textBox145.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox145.StyleName = "";
            this.textBox145.Value = "=Fields.EUT";
            // 
            // textBox146
            // 
            this.textBox146.Name = "textBox146";
            this.textBox146.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0124995708465576), Telerik.Reporting.Drawing.Unit.Inch(0.29999995231628418));
            this.textBox146.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox146.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox146.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox146.Style.Font.Name = "Segoe UI";
            this.textBox146.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox146.StyleName = "";
            this.textBox146.Value = "Comment:";
            // 
            // textBox147
            // 
            this.textBox147.Name = "textBox147";
            this.textBox147.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.127083778381348), Telerik.Reporting.Drawing.Unit.Inch(0.29999998211860657));
            this.textBox147.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox147.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox147.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox147.Style.Font.Bold = true;
            this.textBox147.Style.Font.Name = "Segoe UI";
            this.textBox147.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox147.StyleName = "";
            this.textBox147.Value = "=Fields.Comment";
            // 
            // textBox133
            // 
            this.textBox133.KeepTogether = false;
            this.textBox133.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672), Telerik.Reporting.Drawing.Unit.Inch(2.000000238418579));
            this.textBox133.Name = "textBox133";
            this.textBox133.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.1999597549438477), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224));
            this.textBox133.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox133.Style.Font.Bold = true;
            this.textBox133.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox133.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox133.Value = "Test Conditions:";
            // 
            // textBox119
            // 
            this.textBox119.KeepTogether = false;
            this.textBox119.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.25400000810623169), Telerik.Reporting.Drawing.Unit.Cm(47.243999481201172));
            this.textBox119.Name = "textBox119";
            this.textBox119.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(10.200000762939453), Telerik.Reporting.Drawing.Unit.Cm(0.59999781847000122));
            this.textBox119.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox119.Style.Font.Bold = true;
            this.textBox119.Style.Font.Name = "Segoe UI";
            this.textBox119.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            this.textBox119.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox119.Value = "User Observations Regarding EUT :";
            // 
            // textBox122
            // 
            this.textBox122.CanShrink = true;
            this.textBox122.KeepTogether = false;
            this.textBox122.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.25400000810623169), Telerik.Reporting.Drawing.Unit.Cm(48.005996704101562));
            this.textBox122.Name = "textBox122";
            this.textBox122.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(19.811998367309570), Telerik.Reporting.Drawing.Unit.Cm(0.76200354099273682));
            this.textBox122.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox122.Style.Color = System.Drawing.Color.Black;
            this.textBox122.Style.Font.Name = "Segoe UI";
            this.textBox122.Value = "=Fields.EUTObservations";
            // 
            // textBox64
            // 
            this.textBox64.Name = "textBox64";
            this.textBox64.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.2010703086853027));
            // 
            // TestReportDataSource
            // 
            this.TestReportDataSource.Name = "TestReportDataSource";
            // 
            // pageHeaderSection1
            // 
            this.pageHeaderSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.29999998211860657);
            this.pageHeaderSection1.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox2});
            this.pageHeaderSection1.Name = "pageHeaderSection1";
            // 
            // textBox2
            // 
            this.textBox2.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(3.941853719879873E-05), Telerik.Reporting.Drawing.Unit.Inch(0D));
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.4999606609344482), Telerik.Reporting.Drawing.Unit.Inch(0.19996070861816406));
            this.textBox2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox2.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox2.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Top;
            this.textBox2.Value = "GarviZo Compliance Test System ";
            // 
            // detailSection1
            // 
            this.detailSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.052083339542150497);
            this.detailSection1.Name = "detailSection1";
            // 
            // pageFooterSection1
            // 
            this.pageFooterSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.052083332091569901);
            this.pageFooterSection1.Name = "pageFooterSection1";
            // 
            // groupHeaderSection
            // 
            this.groupHeaderSection.Height = Telerik.Reporting.Drawing.Unit.Inch(0.20000004768371582);
            this.groupHeaderSection.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox36,
            this.textBox17,
            this.textBox15,
            this.textBox13,
            this.textBox35});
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
            this.groupFooterSection.Height = Telerik.Reporting.Drawing.Unit.Inch(0.20000003278255463);
            this.groupFooterSection.KeepTogether = false;
            this.groupFooterSection.Name = "groupFooterSection";
            // 
            // textBox4
            // 
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.0383567810058594));
            this.textBox4.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox4.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox4.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5);
            this.textBox4.Style.Font.Name = "Segoe UI";
            this.textBox4.StyleName = "";
            // 
            // textBox65
            // 
            this.textBox65.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863), Telerik.Reporting.Drawing.Unit.Inch(1.399999976158142));
            this.textBox65.Name = "textBox65";
            this.textBox65.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.2010703086853027));
            // 
            // textBox66
            // 
            this.textBox66.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863), Telerik.Reporting.Drawing.Unit.Inch(1.399999976158142));
            this.textBox66.Name = "textBox66";
            this.textBox66.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.2010703086853027));
            this.textBox66.Value = "textBox66";
            // 
            // textBox70
            // 
            this.textBox70.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.4000003337860107));
            this.textBox70.Name = "textBox70";
            this.textBox70.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266));
            this.textBox70.Value = "textBox70";
            // 
            // textBox72
            // 
            this.textBox72.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(5.300000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.4000003337860107));
            this.textBox72.Name = "textBox72";
            this.textBox72.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266));
            // 
            // group
            // 
            group28.GroupFooter = groupFooterSection1;
            group28.GroupHeader = groupHeaderSection1;
            group28.Name = "group";
            this.Groups.AddRange(new Telerik.Reporting.Group[] {
            group28});
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.groupHeaderSection1,
            this.groupFooterSection1,
            this.pageHeaderSection1,
            this.detailSection1,
            this.pageFooterSection1,
            this.groupHeaderSection,
            this.groupFooterSection});
            this.Name = "Do160TestReport";
            this.PageSettings.Landscape = false;
            this.PageSettings.Margins = new Telerik.Reporting.Drawing.MarginsU(Telerik.Reporting.Drawing.Unit.Inch(0D), Telerik.Reporting.Drawing.Unit.Inch(0D), Telerik.Reporting.Drawing.Unit.Inch(0D), Telerik.Reporting.Drawing.Unit.Inch(0D));
            this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            styleRule6.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.TextItemBase)),
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.HtmlTextBox))});
            styleRule6.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule6.Style.Padding.Right = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule7.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.TextItemBase)),
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.HtmlTextBox))});
            styleRule7.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule7.Style.Padding.Right = Telerik.Reporting.Drawing.Unit.Point(2D);
            this.StyleSheet.AddRange(new Telerik.Reporting.Drawing.StyleRule[] {
            styleRule6,
            styleRule7});
            this.Width = Telerik.Reporting.Drawing.Unit.Inch(8D);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
