/*
 * Sets sizes, styles and data bindings for the report's tables; table9 nests table8, which binds
 * to each phase's CurrentSpectrumData.
 */
namespace NorveRex.Views.TestStandards.DO160.Software.Report {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;
    
    
    public partial class Do160TestReport : Telerik.Reporting.Report {
        /// <summary>
        /// Only configures items it does not create, so those fields must already be instantiated
        /// before this runs.
        /// </summary>
        private void InitializeComponentPart3() {
            Telerik.Reporting.TableGroup tableGroup60 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup61 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup62 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup63 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup64 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup65 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup66 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup67 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup68 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup69 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup70 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup71 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup72 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup73 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup74 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup75 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup76 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup77 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup78 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup79 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup80 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup81 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup82 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup83 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup84 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup85 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup86 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup87 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup88 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup89 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup90 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup91 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup92 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup94 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup95 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup98 = new Telerik.Reporting.TableGroup();
            ((Telerik.Reporting.GroupBase)(tableGroup61)).Name = "group26";
            ((Telerik.Reporting.GroupBase)(tableGroup62)).Name = "group27";
            tableGroup60.ChildGroups.Add(tableGroup61);
            tableGroup60.ChildGroups.Add(tableGroup62);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup60)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup60)).Name = "detailTableGroup";
            table3.RowGroups.Add(tableGroup60);
            ((Telerik.Reporting.ReportItem)(table3)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.837500095367432), Telerik.Reporting.Drawing.Unit.Inch(5.247917652130127));
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Name = "textBox63";
            ((Telerik.Reporting.ReportItem)(textBox63)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.837500095367432), Telerik.Reporting.Drawing.Unit.Inch(0.2884904742240906));
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            ((Telerik.Reporting.ReportItemBase)(textBox63)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            textBox63.Value = "=Fields.Title";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(pictureBox1)).Bindings)).Add(new Telerik.Reporting.Binding("Value", "=Fields.GraphImage"));
            ((Telerik.Reporting.ReportItemBase)(pictureBox1)).Name = "pictureBox1";
            ((Telerik.Reporting.ReportItem)(pictureBox1)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.837500095367432), Telerik.Reporting.Drawing.Unit.Inch(4.654788494110107));
            pictureBox1.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.ScaleProportional;
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table5)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestReportMetadata"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.2583342790603638D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.5020841360092163D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.5250004529953003D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.539581298828125D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table5.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table5.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table5.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D)));
            table5.Body.SetCellContent(0, 0, textBox75);
            table5.Body.SetCellContent(1, 0, textBox80);
            table5.Body.SetCellContent(2, 0, textBox82);
            table5.Body.SetCellContent(0, 3, textBox78);
            table5.Body.SetCellContent(1, 3, textBox79);
            table5.Body.SetCellContent(2, 3, textBox77);
            table5.Body.SetCellContent(1, 2, textBox91);
            table5.Body.SetCellContent(2, 2, textBox92);
            table5.Body.SetCellContent(0, 1, textBox83);
            table5.Body.SetCellContent(1, 1, textBox85);
            table5.Body.SetCellContent(2, 1, textBox86);
            table5.Body.SetCellContent(0, 2, textBox89);
            ((Telerik.Reporting.GroupBase)(tableGroup74)).Name = "tableGroup4";
            tableGroup74.ReportItem = this.textBox76;
            ((Telerik.Reporting.GroupBase)(tableGroup78)).Name = "group32";
            tableGroup78.ReportItem = this.textBox94;
            ((Telerik.Reporting.GroupBase)(tableGroup82)).Name = "group33";
            tableGroup82.ReportItem = this.textBox87;
            ((Telerik.Reporting.GroupBase)(tableGroup86)).Name = "tableGroup5";
            tableGroup86.ReportItem = this.textBox74;
            table5.ColumnGroups.Add(tableGroup74);
            table5.ColumnGroups.Add(tableGroup78);
            table5.ColumnGroups.Add(tableGroup82);
            table5.ColumnGroups.Add(tableGroup86);
            ((Telerik.Reporting.ReportItemBase)(table5)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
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
            table5.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(table5)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000001639127731D), Telerik.Reporting.Drawing.Unit.Inch(0.7000000476837158D));
            ((Telerik.Reporting.ReportItemBase)(table5)).Name = "table5";
            ((Telerik.Reporting.GroupBase)(tableGroup87)).Name = "group28";
            ((Telerik.Reporting.GroupBase)(tableGroup88)).Name = "group29";
            ((Telerik.Reporting.GroupBase)(tableGroup89)).Name = "group30";
            tableGroup68.ChildGroups.Add(tableGroup87);
            tableGroup68.ChildGroups.Add(tableGroup88);
            tableGroup68.ChildGroups.Add(tableGroup89);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup68)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup68)).Name = "detailTableGroup1";
            table5.RowGroups.Add(tableGroup68);
            ((Telerik.Reporting.ReportItem)(table5)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.825000286102295D), Telerik.Reporting.Drawing.Unit.Inch(1.2020828723907471D));
            ((Telerik.Reporting.ReportItemBase)(table5)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(table5)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(table5)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Name = "textBox75";
            ((Telerik.Reporting.ReportItem)(textBox75)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2583342790603638D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833432674408D));
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox75)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox75.Value = "Report Print Date:";
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Name = "textBox80";
            ((Telerik.Reporting.ReportItem)(textBox80)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2583342790603638D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox80)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox80.Value = "Program Version:";
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Name = "textBox82";
            ((Telerik.Reporting.ReportItem)(textBox82)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.2583342790603638D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox82)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox82.Value = "AC or DC Source information:";
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Name = "textBox78";
            ((Telerik.Reporting.ReportItem)(textBox78)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.539581298828125D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833432674408D));
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox78)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox78.Value = "=Fields.EquipmentCategory";
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Name = "textBox79";
            ((Telerik.Reporting.ReportItem)(textBox79)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.539581298828125D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox79)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox79.Value = "=Fields.SectionName";
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Name = "textBox77";
            ((Telerik.Reporting.ReportItem)(textBox77)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.539581298828125D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox77)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            ((Telerik.Reporting.ReportItemBase)(textBox91)).Name = "textBox91";
            ((Telerik.Reporting.ReportItem)(textBox91)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.5250009298324585D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox91)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox91)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox91)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox91)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox91)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            ((Telerik.Reporting.ReportItemBase)(textBox91)).StyleName = "";
            textBox91.Value = "Test Standard Section:";
            ((Telerik.Reporting.ReportItemBase)(textBox92)).Name = "textBox92";
            ((Telerik.Reporting.ReportItem)(textBox92)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.5250009298324585D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox92)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox92)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox92)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox92)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox92)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            ((Telerik.Reporting.ReportItemBase)(textBox92)).StyleName = "";
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Name = "textBox83";
            ((Telerik.Reporting.ReportItem)(textBox83)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.5020841360092163D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833432674408D));
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox83)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox83.Value = "=Now()";
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Name = "textBox85";
            ((Telerik.Reporting.ReportItem)(textBox85)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.5020841360092163D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox85)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox85.Value = "=Fields.ApplicationVersion";
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Name = "textBox86";
            ((Telerik.Reporting.ReportItem)(textBox86)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.5020841360092163D), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747D));
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox86)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox86.Value = "=Fields.DeviceModel";
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Name = "textBox89";
            ((Telerik.Reporting.ReportItem)(textBox89)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.5250009298324585D), Telerik.Reporting.Drawing.Unit.Inch(0.3020833432674408D));
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(textBox89)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox89.Value = "Power Group:";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table6)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestReportMetadata"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table6.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.5D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table6.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.30208319425582886D)));
            table6.Body.SetCellContent(0, 0, textBox81);
            ((Telerik.Reporting.GroupBase)(tableGroup76)).Name = "tableGroup4";
            tableGroup76.ReportItem = this.textBox102;
            table6.ColumnGroups.Add(tableGroup76);
            ((Telerik.Reporting.ReportItemBase)(table6)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
                        this.textBox81,
                        this.textBox102});
            table6.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(table6)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000001639127731D), Telerik.Reporting.Drawing.Unit.Inch(5.298190686175985E-08D));
            ((Telerik.Reporting.ReportItemBase)(table6)).Name = "table6";
            ((Telerik.Reporting.GroupBase)(tableGroup90)).Name = "group28";
            tableGroup77.ChildGroups.Add(tableGroup90);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup77)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup77)).Name = "detailTableGroup1";
            table6.RowGroups.Add(tableGroup77);
            ((Telerik.Reporting.ReportItem)(table6)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.5D), Telerik.Reporting.Drawing.Unit.Inch(0.602083146572113D));
            ((Telerik.Reporting.ReportItemBase)(table6)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(table6)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(table6)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            this.textBox81.KeepTogether = false;
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Name = "textBox81";
            ((Telerik.Reporting.ReportItem)(textBox81)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.5D), Telerik.Reporting.Drawing.Unit.Inch(0.30208319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            ((Telerik.Reporting.ReportItemBase)(textBox81)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox81.Value = "=Fields.ReportTitle";
            this.textBox101.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(textBox101)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(6D));
            ((Telerik.Reporting.ReportItemBase)(textBox101)).Name = "textBox101";
            ((Telerik.Reporting.ReportItem)(textBox101)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848D), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224D));
            ((Telerik.Reporting.ReportItemBase)(textBox101)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(textBox101)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox101)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            ((Telerik.Reporting.ReportItemBase)(textBox101)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            textBox101.Value = "EUT Performance Measurements";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table7)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.EUTParametersCollections"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table7.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.6791675090789795D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table7.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1166677474975586D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table7.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.4812495708465576D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table7.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.4895840883255005D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table7.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D)));
            table7.Body.SetCellContent(0, 0, textBox71);
            table7.Body.SetCellContent(0, 1, textBox73);
            table7.Body.SetCellContent(0, 2, textBox84);
            table7.Body.SetCellContent(0, 3, textBox88);
            ((Telerik.Reporting.GroupBase)(tableGroup94)).Name = "tableGroup";
            tableGroup94.ReportItem = this.textBox95;
            ((Telerik.Reporting.GroupBase)(tableGroup98)).Name = "tableGroup1";
            tableGroup98.ReportItem = this.textBox96;
            ((Telerik.Reporting.GroupBase)(tableGroup91)).Name = "tableGroup2";
            tableGroup91.ReportItem = this.textBox97;
            ((Telerik.Reporting.GroupBase)(tableGroup92)).Name = "group4";
            tableGroup92.ReportItem = this.textBox98;
            table7.ColumnGroups.Add(tableGroup94);
            table7.ColumnGroups.Add(tableGroup98);
            table7.ColumnGroups.Add(tableGroup91);
            table7.ColumnGroups.Add(tableGroup92);
            ((Telerik.Reporting.ReportItemBase)(table7)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
                        this.textBox71,
                        this.textBox73,
                        this.textBox84,
                        this.textBox88,
                        this.textBox95,
                        this.textBox96,
                        this.textBox97,
                        this.textBox98});
            table7.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(table7)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(6.300000190734863D));
            ((Telerik.Reporting.ReportItemBase)(table7)).Name = "table7";
            tableGroup95.Groupings.Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup95)).Name = "detailTableGroup";
            table7.RowGroups.Add(tableGroup95);
            ((Telerik.Reporting.ReportItem)(table7)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.766668796539307D), Telerik.Reporting.Drawing.Unit.Inch(0.5208331346511841D));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(textBox71)).Bindings)).Add(new Telerik.Reporting.Binding("Value", "=Fields.EUTParameterType.Name"));
            ((Telerik.Reporting.ReportItemBase)(textBox71)).Name = "textBox71";
            ((Telerik.Reporting.ReportItem)(textBox71)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.6791670322418213D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(textBox71)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox71)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox71)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox71)).Style.Font.Name = "Segoe UI";
            textBox71.Value = "=Fields.Name";
            ((Telerik.Reporting.ReportItemBase)(textBox73)).Name = "textBox73";
            ((Telerik.Reporting.ReportItem)(textBox73)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1166670322418213D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(textBox73)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox73)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox73)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox73)).Style.Font.Name = "Segoe UI";
            textBox73.Value = "=Fields.PhaseA";
            ((Telerik.Reporting.ReportItemBase)(textBox84)).Name = "textBox84";
            ((Telerik.Reporting.ReportItem)(textBox84)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.4812498092651367D), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727D));
            ((Telerik.Reporting.ReportItemBase)(textBox84)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox84)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox84)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox84)).Style.Font.Name = "Segoe UI";
            textBox84.Value = "=Fields.PhaseB";
            ((Telerik.Reporting.ReportItemBase)(textBox88)).Name = "textBox88";
            ((Telerik.Reporting.ReportItem)(textBox88)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.4895837306976318D), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204D));
            ((Telerik.Reporting.ReportItemBase)(textBox88)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox88)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox88)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox88)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox88)).StyleName = "";
            textBox88.Value = "=Fields.PhaseC";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table4)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.HarmonicData"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table4.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.825000286102295D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table4.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.28849026560783386D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table4.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D)));
            table4.Body.SetCellContent(0, 0, textBox67);
            table4.Body.SetCellContent(1, 0, pictureBox2);
            ((Telerik.Reporting.GroupBase)(tableGroup72)).Name = "tableGroup";
            tableGroup72.ReportItem = this.textBox68;
            table4.ColumnGroups.Add(tableGroup72);
            ((Telerik.Reporting.ReportItemBase)(table4)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
                        this.textBox67,
                        this.pictureBox2,
                        this.textBox68});
            table4.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(table4)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791D), Telerik.Reporting.Drawing.Unit.Inch(12.30000114440918D));
            ((Telerik.Reporting.ReportItemBase)(table4)).Name = "table4";
            ((Telerik.Reporting.GroupBase)(tableGroup79)).Name = "group26";
            ((Telerik.Reporting.GroupBase)(tableGroup80)).Name = "group27";
            tableGroup66.ChildGroups.Add(tableGroup79);
            tableGroup66.ChildGroups.Add(tableGroup80);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup66)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup66)).Name = "detailTableGroup";
            table4.RowGroups.Add(tableGroup66);
            ((Telerik.Reporting.ReportItem)(table4)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.825000286102295D), Telerik.Reporting.Drawing.Unit.Inch(5.247917175292969D));
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Name = "textBox67";
            ((Telerik.Reporting.ReportItem)(textBox67)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.825000286102295D), Telerik.Reporting.Drawing.Unit.Inch(0.28849029541015625D));
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            ((Telerik.Reporting.ReportItemBase)(textBox67)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            textBox67.Value = "=Fields.Title";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(pictureBox2)).Bindings)).Add(new Telerik.Reporting.Binding("Value", "=Fields.GraphImage"));
            ((Telerik.Reporting.ReportItemBase)(pictureBox2)).Name = "pictureBox2";
            ((Telerik.Reporting.ReportItem)(pictureBox2)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.825000286102295D), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266D));
            pictureBox2.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.ScaleProportional;
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table9)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.PhaseSpecificCurrentSpectrum"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table9.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.843750476837158D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table9.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.2708331346511841D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table9.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.5416665077209473D)));
            table9.Body.SetCellContent(1, 0, table8);
            table9.Body.SetCellContent(0, 0, textBox116);
            ((Telerik.Reporting.GroupBase)(tableGroup81)).Name = "tableGroup4";
            table9.ColumnGroups.Add(tableGroup81);
            ((Telerik.Reporting.ReportItemBase)(table9)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
                        this.textBox116,
                        this.table8});
            table9.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(table9)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.1000000387430191D), Telerik.Reporting.Drawing.Unit.Inch(17.700000762939453D));
            ((Telerik.Reporting.ReportItemBase)(table9)).Name = "table9";
            ((Telerik.Reporting.GroupBase)(tableGroup83)).Name = "group35";
            ((Telerik.Reporting.GroupBase)(tableGroup84)).Name = "group28";
            tableGroup71.ChildGroups.Add(tableGroup83);
            tableGroup71.ChildGroups.Add(tableGroup84);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup71)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup71)).Name = "detailTableGroup1";
            table9.RowGroups.Add(tableGroup71);
            ((Telerik.Reporting.ReportItem)(table9)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.843750476837158D), Telerik.Reporting.Drawing.Unit.Inch(0.8124995827674866D));
            ((Telerik.Reporting.ReportItemBase)(table9)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(table9)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(table9)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table8)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.CurrentSpectrumData"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6300796270370483D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.043518304824829D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1013985872268677D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.182433843612671D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.058402180671692D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0418647527694702D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.9674453735351562D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table8.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.818608283996582D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(table8.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D)));
            table8.Body.SetCellContent(0, 0, textBox90);
            table8.Body.SetCellContent(0, 1, textBox93);
            table8.Body.SetCellContent(0, 2, textBox99);
            table8.Body.SetCellContent(0, 3, textBox100);
            table8.Body.SetCellContent(0, 4, textBox103);
            table8.Body.SetCellContent(0, 5, textBox104);
            table8.Body.SetCellContent(0, 6, textBox113);
            table8.Body.SetCellContent(0, 7, textBox115);
            ((Telerik.Reporting.GroupBase)(tableGroup63)).Name = "tableGroup";
            tableGroup63.ReportItem = this.textBox105;
            ((Telerik.Reporting.GroupBase)(tableGroup64)).Name = "tableGroup1";
            tableGroup64.ReportItem = this.textBox106;
            ((Telerik.Reporting.GroupBase)(tableGroup65)).Name = "tableGroup2";
            tableGroup65.ReportItem = this.textBox107;
            ((Telerik.Reporting.GroupBase)(tableGroup67)).Name = "group4";
            tableGroup67.ReportItem = this.textBox108;
            ((Telerik.Reporting.GroupBase)(tableGroup69)).Name = "group5";
            tableGroup69.ReportItem = this.textBox109;
            ((Telerik.Reporting.GroupBase)(tableGroup70)).Name = "group6";
            tableGroup70.ReportItem = this.textBox110;
            ((Telerik.Reporting.GroupBase)(tableGroup73)).Name = "group31";
            tableGroup73.ReportItem = this.textBox112;
            ((Telerik.Reporting.GroupBase)(tableGroup75)).Name = "group34";
            tableGroup75.ReportItem = this.textBox114;
            table8.ColumnGroups.Add(tableGroup63);
            table8.ColumnGroups.Add(tableGroup64);
            table8.ColumnGroups.Add(tableGroup65);
            table8.ColumnGroups.Add(tableGroup67);
            table8.ColumnGroups.Add(tableGroup69);
            table8.ColumnGroups.Add(tableGroup70);
            table8.ColumnGroups.Add(tableGroup73);
            table8.ColumnGroups.Add(tableGroup75);
            ((Telerik.Reporting.ReportItemBase)(table8)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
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
            table8.KeepTogether = false;
            ((Telerik.Reporting.ReportItemBase)(table8)).Name = "table8";
            tableGroup85.Groupings.Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup85)).Name = "detailTableGroup";
            table8.RowGroups.Add(tableGroup85);
            ((Telerik.Reporting.ReportItem)(table8)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.843750476837158D), Telerik.Reporting.Drawing.Unit.Inch(0.5416664481163025D));
            ((Telerik.Reporting.ReportItemBase)(textBox90)).Name = "textBox90";
            ((Telerik.Reporting.ReportItem)(textBox90)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6300795674324036D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox90)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox90)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox90)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox90)).Style.Font.Name = "Segoe UI";
            textBox90.Value = "= RowNumber()";
            ((Telerik.Reporting.ReportItemBase)(textBox93)).Name = "textBox93";
            ((Telerik.Reporting.ReportItem)(textBox93)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0435181856155396D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox93)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox93)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox93)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox93)).Style.Font.Name = "Segoe UI";
            textBox93.Value = "=Fields.Frequency";
            ((Telerik.Reporting.ReportItemBase)(textBox99)).Name = "textBox99";
            ((Telerik.Reporting.ReportItem)(textBox99)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1013984680175781D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox99)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox99)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox99)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox99)).Style.Font.Name = "Segoe UI";
            textBox99.Value = "=Fields.CurrentHarmonics";
            ((Telerik.Reporting.ReportItemBase)(textBox100)).Name = "textBox100";
            ((Telerik.Reporting.ReportItem)(textBox100)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.182433843612671D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox100)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox100)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox100)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox100)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox100)).StyleName = "";
            textBox100.Value = "=Fields.CurrentPercentage";
            ((Telerik.Reporting.ReportItemBase)(textBox103)).Name = "textBox103";
            ((Telerik.Reporting.ReportItem)(textBox103)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0584020614624023D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox103)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox103)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox103)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox103)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox103)).StyleName = "";
            textBox103.Value = "=Fields.Limit";
            ((Telerik.Reporting.ReportItemBase)(textBox104)).Name = "textBox104";
            ((Telerik.Reporting.ReportItem)(textBox104)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0418646335601807D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox104)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox104)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox104)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox104)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox104)).StyleName = "";
            textBox104.Value = "=Fields.VoltageHarmonics";
            ((Telerik.Reporting.ReportItemBase)(textBox113)).Name = "textBox113";
            ((Telerik.Reporting.ReportItem)(textBox113)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9674453735351562D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox113)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox113)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox113)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox113)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox113)).StyleName = "";
            textBox113.Value = "=Fields.RevisedLimit";
            ((Telerik.Reporting.ReportItemBase)(textBox115)).Name = "textBox115";
            ((Telerik.Reporting.ReportItem)(textBox115)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.8186082243919373D), Telerik.Reporting.Drawing.Unit.Inch(0.27083319425582886D));
            ((Telerik.Reporting.ReportItemBase)(textBox115)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox115)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
            ((Telerik.Reporting.ReportItemBase)(textBox115)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox115)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox115)).StyleName = "";
            textBox115.Value = "=Fields.Result";
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Name = "textBox116";
            ((Telerik.Reporting.ReportItem)(textBox116)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.843750476837158D), Telerik.Reporting.Drawing.Unit.Inch(0.2708331048488617D));
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            ((Telerik.Reporting.ReportItemBase)(textBox116)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            textBox116.Value = "=\"Frequency domain:Current harmonics tables Phase \" + Fields.Phase";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(table10)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.UserData"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table10.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.283334493637085D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table10.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3770828247070312D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table10.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0124995708465576D)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(table10.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(4.127084255218506D)));
        }
    }
}
