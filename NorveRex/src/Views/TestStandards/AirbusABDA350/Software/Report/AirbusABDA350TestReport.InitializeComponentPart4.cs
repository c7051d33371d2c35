/*
 * Fills the report's test-conditions table with a four-by-four grid of labels and field-bound
 * values, sets the page to A4 with zero margins, then calls EndInit.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace NorveRex.Views.TestStandards.AirbusABDA350.Software.Report
{
    public partial class AirbusABDA350TestReport : Telerik.Reporting.Report
    {
        private void InitializeComponentPart4()
        {
            Telerik.Reporting.TableGroup tableGroup6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup group6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup7 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup8 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup9 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup10 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup11 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.Group group = new Telerik.Reporting.Group();
            Telerik.Reporting.Drawing.StyleRule styleRule1 = new Telerik.Reporting.Drawing.StyleRule();
            Telerik.Reporting.Drawing.StyleRule styleRule2 = new Telerik.Reporting.Drawing.StyleRule();
            ((System.Collections.ObjectModel.Collection<TableBodyRow>)(table10.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896)));
            ((System.Collections.ObjectModel.Collection<TableBodyRow>)(table10.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896)));
            ((TableCellContainer)(table10.Body)).SetCellContent(0, 0, textBox111);
            ((TableCellContainer)(table10.Body)).SetCellContent(1, 0, textBox118);
            ((TableCellContainer)(table10.Body)).SetCellContent(0, 3, textBox120);
            ((TableCellContainer)(table10.Body)).SetCellContent(1, 3, textBox121);
            ((TableCellContainer)(table10.Body)).SetCellContent(1, 2, textBox123);
            ((TableCellContainer)(table10.Body)).SetCellContent(0, 1, textBox125);
            ((TableCellContainer)(table10.Body)).SetCellContent(1, 1, textBox126);
            ((TableCellContainer)(table10.Body)).SetCellContent(0, 2, textBox128);
            ((TableCellContainer)(table10.Body)).SetCellContent(3, 0, textBox140);
            ((TableCellContainer)(table10.Body)).SetCellContent(3, 1, textBox141);
            ((TableCellContainer)(table10.Body)).SetCellContent(3, 2, textBox142);
            ((TableCellContainer)(table10.Body)).SetCellContent(3, 3, textBox143);
            ((TableCellContainer)(table10.Body)).SetCellContent(2, 0, textBox144);
            ((TableCellContainer)(table10.Body)).SetCellContent(2, 1, textBox145);
            ((TableCellContainer)(table10.Body)).SetCellContent(2, 2, textBox146);
            ((TableCellContainer)(table10.Body)).SetCellContent(2, 3, textBox147);
            tableGroup6.Name = "tableGroup4";
            tableGroup6.ReportItem = this.textBox129;
            group5.Name = "group32";
            group5.ReportItem = this.textBox130;
            group6.Name = "group33";
            group6.ReportItem = this.textBox131;
            tableGroup7.Name = "tableGroup5";
            tableGroup7.ReportItem = this.textBox132;
            this.table10.ColumnGroups.Add(tableGroup6);
            this.table10.ColumnGroups.Add(group5);
            this.table10.ColumnGroups.Add(group6);
            this.table10.ColumnGroups.Add(tableGroup7);
            this.table10.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox111,
            this.textBox125,
            this.textBox128,
            this.textBox120,
            this.textBox118,
            this.textBox126,
            this.textBox123,
            this.textBox121,
            this.textBox144,
            this.textBox145,
            this.textBox146,
            this.textBox147,
            this.textBox140,
            this.textBox141,
            this.textBox142,
            this.textBox143,
            this.textBox129,
            this.textBox130,
            this.textBox131,
            this.textBox132});
            this.table10.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672), Telerik.Reporting.Drawing.Unit.Inch(2.3000001907348633));
            this.table10.Name = "table10";
            tableGroup8.Name = "group28";
            tableGroup9.Name = "group29";
            tableGroup10.Name = "group37";
            tableGroup11.Name = "group36";
            tableGroup5.ChildGroups.Add(tableGroup8);
            tableGroup5.ChildGroups.Add(tableGroup9);
            tableGroup5.ChildGroups.Add(tableGroup10);
            tableGroup5.ChildGroups.Add(tableGroup11);
            tableGroup5.Groupings.Add(new Telerik.Reporting.Grouping(null));
            tableGroup5.Name = "detailTableGroup1";
            this.table10.RowGroups.Add(tableGroup5);
            this.table10.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.900000095367432), Telerik.Reporting.Drawing.Unit.Inch(1.5020830631256104));
            this.table10.Style.BorderColor.Default = System.Drawing.Color.Gray;
            this.table10.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.table10.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            // 
            // textBox111
            // 
            this.textBox111.Name = "textBox111";
            this.textBox111.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418847799301147), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184));
            this.textBox111.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox111.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox111.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox111.Style.Font.Name = "Segoe UI";
            this.textBox111.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox111.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox111.Value = "Nominal Frequency:";
            // 
            // textBox118
            // 
            this.textBox118.Name = "textBox118";
            this.textBox118.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418847799301147), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            this.textBox118.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox118.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox118.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox118.Style.Font.Name = "Segoe UI";
            this.textBox118.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox118.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox118.Value = "Test Site:";
            // 
            // textBox120
            // 
            this.textBox120.Name = "textBox120";
            this.textBox120.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.9099268913269043), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184));
            this.textBox120.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox120.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox120.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox120.Style.Font.Bold = true;
            this.textBox120.Style.Font.Name = "Segoe UI";
            this.textBox120.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox120.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox120.Value = "=Fields.Humidity";
            // 
            // textBox121
            // 
            this.textBox121.Name = "textBox121";
            this.textBox121.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.9099268913269043), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            this.textBox121.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox121.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox121.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox121.Style.Font.Bold = true;
            this.textBox121.Style.Font.Name = "Segoe UI";
            this.textBox121.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox121.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox121.Value = "=Fields.Pressure";
            // 
            // textBox123
            // 
            this.textBox123.Name = "textBox123";
            this.textBox123.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991307497024536), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            this.textBox123.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox123.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox123.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox123.Style.Font.Name = "Segoe UI";
            this.textBox123.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox123.StyleName = "";
            this.textBox123.Value = "Pressure:";
            // 
            // textBox125
            // 
            this.textBox125.Name = "textBox125";
            this.textBox125.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490577936172485), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184));
            this.textBox125.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox125.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox125.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox125.Style.Font.Bold = true;
            this.textBox125.Style.Font.Name = "Segoe UI";
            this.textBox125.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox125.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox125.Value = "=Fields.Frequency";
            // 
            // textBox126
            // 
            this.textBox126.Name = "textBox126";
            this.textBox126.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490577936172485), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            this.textBox126.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox126.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox126.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox126.Style.Font.Bold = true;
            this.textBox126.Style.Font.Name = "Segoe UI";
            this.textBox126.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox126.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox126.Value = "=Fields.TestSite";
            // 
            // textBox128
            // 
            this.textBox128.Name = "textBox128";
            this.textBox128.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991307497024536), Telerik.Reporting.Drawing.Unit.Inch(0.3020833134651184));
            this.textBox128.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox128.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox128.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox128.Style.Font.Name = "Segoe UI";
            this.textBox128.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            this.textBox128.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox128.Value = "Humidity:";
            // 
            // textBox140
            // 
            this.textBox140.Name = "textBox140";
            this.textBox140.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418847799301147), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox140.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox140.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox140.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox140.Style.Font.Name = "Segoe UI";
            this.textBox140.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox140.StyleName = "";
            this.textBox140.Value = "EUT:";
            // 
            // textBox141
            // 
            this.textBox141.Name = "textBox141";
            this.textBox141.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490577936172485), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox141.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox141.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox141.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox141.Style.Font.Bold = true;
            this.textBox141.Style.Font.Name = "Segoe UI";
            this.textBox141.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox141.StyleName = "";
            this.textBox141.Value = "=Fields.EUT";
            // 
            // textBox142
            // 
            this.textBox142.Name = "textBox142";
            this.textBox142.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991307497024536), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox142.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox142.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox142.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox142.Style.Font.Name = "Segoe UI";
            this.textBox142.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox142.StyleName = "";
            this.textBox142.Value = "Comment:";
            // 
            // textBox143
            // 
            this.textBox143.Name = "textBox143";
            this.textBox143.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.9099268913269043), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox143.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox143.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox143.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox143.Style.Font.Bold = true;
            this.textBox143.Style.Font.Name = "Segoe UI";
            this.textBox143.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox143.StyleName = "";
            this.textBox143.Value = "=Fields.Comment";
            // 
            // textBox144
            // 
            this.textBox144.Name = "textBox144";
            this.textBox144.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418847799301147), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox144.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox144.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox144.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox144.Style.Font.Name = "Segoe UI";
            this.textBox144.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox144.StyleName = "";
            this.textBox144.Value = "Tested By:";
            // 
            // textBox145
            // 
            this.textBox145.Name = "textBox145";
            this.textBox145.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.8490577936172485), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox145.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox145.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox145.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox145.Style.Font.Bold = true;
            this.textBox145.Style.Font.Name = "Segoe UI";
            this.textBox145.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox145.StyleName = "";
            this.textBox145.Value = "=Fields.TestedBy";
            // 
            // textBox146
            // 
            this.textBox146.Name = "textBox146";
            this.textBox146.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0991307497024536), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox146.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox146.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox146.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox146.Style.Font.Name = "Segoe UI";
            this.textBox146.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox146.StyleName = "";
            this.textBox146.Value = "Input:";
            // 
            // textBox147
            // 
            this.textBox147.Name = "textBox147";
            this.textBox147.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.9099268913269043), Telerik.Reporting.Drawing.Unit.Inch(0.30000001192092896));
            this.textBox147.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox147.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox147.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox147.Style.Font.Bold = true;
            this.textBox147.Style.Font.Name = "Segoe UI";
            this.textBox147.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox147.StyleName = "";
            this.textBox147.Value = "=Fields.Input";
            // 
            // textBox133
            // 
            this.textBox133.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672), Telerik.Reporting.Drawing.Unit.Inch(2.000000238418579));
            this.textBox133.Name = "textBox133";
            this.textBox133.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224));
            this.textBox133.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            this.textBox133.Style.Font.Bold = true;
            this.textBox133.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            this.textBox133.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox133.Value = "Test Conditions:";
            // 
            // textBox119
            // 
            this.textBox119.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.2540000081062317), Telerik.Reporting.Drawing.Unit.Cm(46.481998443603516));
            this.textBox119.Name = "textBox119";
            this.textBox119.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(10.200000762939453), Telerik.Reporting.Drawing.Unit.Cm(0.5999978184700012));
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
            this.textBox122.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.2540000081062317), Telerik.Reporting.Drawing.Unit.Cm(47.24399948120117));
            this.textBox122.Name = "textBox122";
            this.textBox122.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(20.06599998474121), Telerik.Reporting.Drawing.Unit.Cm(0.5080009698867798));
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
            // pageHeaderSection1
            // 
            this.pageHeaderSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.20000001788139343);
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
            this.textBox2.Value = "Contoso Compliance Test System ";
            // 
            // detailSection1
            // 
            this.detailSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.0520833395421505);
            this.detailSection1.Name = "detailSection1";
            // 
            // pageFooterSection1
            // 
            this.pageFooterSection1.Height = Telerik.Reporting.Drawing.Unit.Inch(0.0520833320915699);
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
            this.groupFooterSection.Name = "groupFooterSection";
            // 
            // textBox4
            // 
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(11.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(2.0383567810058594));
            this.textBox4.Style.BorderColor.Default = System.Drawing.Color.Silver;
            this.textBox4.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            this.textBox4.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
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
            // TestReportDataSource
            // 
            this.TestReportDataSource.DataSource = typeof(NorveRex.Views.TestStandards.Entities.TestReportDataSource);
            this.TestReportDataSource.Name = "TestReportDataSource";
            group.GroupFooter = this.groupFooterSection1;
            group.GroupHeader = this.groupHeaderSection1;
            group.Name = "group";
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
            this.Name = "AirbusA350TestReport";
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
            this.Width = Telerik.Reporting.Drawing.Unit.Inch(8.199999809265137);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
