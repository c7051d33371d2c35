/*
 * Lays out report tables bound to test sections, test data, waveforms and metadata.
 */
namespace NorveRex.Views.TestStandards.AirbusAMD24.Software.Report
{
    public partial class AirbusAMD24TestReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Each table's null-grouped row group repeats its body per bound item.
        /// </summary>
        private void InitializeComponentPart2()
        {
            Telerik.Reporting.TableGroup tableGroup1 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup2 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup3 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup4 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup5 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup6 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup7 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup8 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup9 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup10 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup11 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup12 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup13 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup14 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup15 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup16 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup17 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup18 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup19 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup20 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup21 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup22 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup23 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup24 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup25 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup26 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup27 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup28 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup29 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup30 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup31 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup32 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup33 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup34 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup35 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup36 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup37 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup38 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup39 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup40 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup41 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup42 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup43 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup44 = new Telerik.Reporting.TableGroup();
            Telerik.Reporting.TableGroup tableGroup45 = new Telerik.Reporting.TableGroup();
            ((Telerik.Reporting.ReportSection)(this.groupHeaderSection1)).KeepTogether = false;
            ((Telerik.Reporting.ReportItemBase)(this.groupHeaderSection1)).Name = "groupHeaderSection1";
            this.textBox19.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(this.textBox19)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672), Telerik.Reporting.Drawing.Unit.Inch(3.799999952316284));
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Name = "textBox19";
            ((Telerik.Reporting.ReportItem)(this.textBox19)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(6.199959754943848), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224));
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox19)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox19.Value = "Test Selection Table";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(this.table1)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestSections"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table1.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.5277750492095947)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table1.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.7424865961074829)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table1.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(2.979642152786255)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table1.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.9904436469078064)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table1.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3298261165618896)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table1.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.3298261165618896)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table1.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727)));
            ((Telerik.Reporting.TableCellContainer)(this.table1.Body)).SetCellContent(0, 0, this.textBox26);
            ((Telerik.Reporting.TableCellContainer)(this.table1.Body)).SetCellContent(0, 1, this.textBox39);
            ((Telerik.Reporting.TableCellContainer)(this.table1.Body)).SetCellContent(0, 2, this.textBox41);
            ((Telerik.Reporting.TableCellContainer)(this.table1.Body)).SetCellContent(0, 3, this.textBox43);
            ((Telerik.Reporting.TableCellContainer)(this.table1.Body)).SetCellContent(0, 4, this.textBox45);
            ((Telerik.Reporting.TableCellContainer)(this.table1.Body)).SetCellContent(0, 5, this.textBox47);
            ((Telerik.Reporting.GroupBase)(tableGroup1)).Name = "tableGroup";
            tableGroup1.ReportItem = this.textBox25;
            ((Telerik.Reporting.GroupBase)(tableGroup2)).Name = "tableGroup1";
            tableGroup2.ReportItem = this.textBox27;
            ((Telerik.Reporting.GroupBase)(tableGroup3)).Name = "tableGroup2";
            tableGroup3.ReportItem = this.textBox40;
            ((Telerik.Reporting.GroupBase)(tableGroup4)).Name = "group4";
            tableGroup4.ReportItem = this.textBox42;
            ((Telerik.Reporting.GroupBase)(tableGroup5)).Name = "group5";
            tableGroup5.ReportItem = this.textBox44;
            ((Telerik.Reporting.GroupBase)(tableGroup6)).Name = "group6";
            tableGroup6.ReportItem = this.textBox46;
            this.table1.ColumnGroups.Add(tableGroup1);
            this.table1.ColumnGroups.Add(tableGroup2);
            this.table1.ColumnGroups.Add(tableGroup3);
            this.table1.ColumnGroups.Add(tableGroup4);
            this.table1.ColumnGroups.Add(tableGroup5);
            this.table1.ColumnGroups.Add(tableGroup6);
            ((Telerik.Reporting.ReportItemBase)(this.table1)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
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
            ((Telerik.Reporting.ReportItem)(this.table1)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791), Telerik.Reporting.Drawing.Unit.Inch(4.099999904632568));
            ((Telerik.Reporting.ReportItemBase)(this.table1)).Name = "table1";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup7)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup7)).Name = "detailTableGroup";
            this.table1.RowGroups.Add(tableGroup7);
            ((Telerik.Reporting.ReportItem)(this.table1)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.900000095367432), Telerik.Reporting.Drawing.Unit.Inch(0.5208331346511841));
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Name = "textBox26";
            ((Telerik.Reporting.ReportItem)(this.textBox26)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.5277750492095947), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727));
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox26)).Style.Font.Name = "Segoe UI";
            this.textBox26.Value = "= RowNumber()";
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Name = "textBox39";
            ((Telerik.Reporting.ReportItem)(this.textBox39)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.7424866557121277), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727));
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox39)).Style.Font.Name = "Segoe UI";
            this.textBox39.Value = "=Fields.TestName";
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Name = "textBox41";
            ((Telerik.Reporting.ReportItem)(this.textBox41)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(2.979641914367676), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727));
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox41)).Style.Font.Name = "Segoe UI";
            this.textBox41.Value = "=Fields.Subject";
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Name = "textBox43";
            ((Telerik.Reporting.ReportItem)(this.textBox43)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.9904435873031616), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727));
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox43)).StyleName = "";
            this.textBox43.Value = "=Fields.SectionName";
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Name = "textBox45";
            ((Telerik.Reporting.ReportItem)(this.textBox45)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3298262357711792), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727));
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox45)).StyleName = "";
            this.textBox45.Value = "=Fields.TestLimit";
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Name = "textBox47";
            ((Telerik.Reporting.ReportItem)(this.textBox47)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.3298262357711792), Telerik.Reporting.Drawing.Unit.Inch(0.26041650772094727));
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox47)).StyleName = "";
            this.textBox47.Value = "=Fields.Comment";
            this.textBox1.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(this.textBox1)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791), Telerik.Reporting.Drawing.Unit.Inch(4.699999809265137));
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Name = "textBox1";
            ((Telerik.Reporting.ReportItem)(this.textBox1)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(4.804127216339111), Telerik.Reporting.Drawing.Unit.Inch(0.20000000298023224));
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox1)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.textBox1.Value = "Test Sequencial Deails";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(this.table2)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestData"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4390296936035156)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.6176379323005676)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.7098215222358704)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.42635461688041687)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4494008421897888)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4724469482898712)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4258933961391449)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.448017418384552)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.47014203667640686)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.4258933961391449)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.448017418384552)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.47014203667640686)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.5127773880958557)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.20175370573997498)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(0.18925397098064423)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table2.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1934168338775635)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table2.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.26041653752326965)));
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 0, this.textBox3);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 1, this.textBox5);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 2, this.textBox6);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 3, this.textBox7);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 4, this.textBox8);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 5, this.textBox9);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 6, this.textBox23);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 7, this.textBox21);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 8, this.textBox30);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 9, this.textBox24);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 10, this.textBox38);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 11, this.textBox34);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 12, this.textBox53);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 13, this.textBox56);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 14, this.textBox59);
            ((Telerik.Reporting.TableCellContainer)(this.table2.Body)).SetCellContent(0, 15, this.textBox62);
            ((Telerik.Reporting.GroupBase)(tableGroup9)).Name = "group7";
            tableGroup9.ReportItem = this.textBox10;
            tableGroup8.ChildGroups.Add(tableGroup9);
            ((Telerik.Reporting.GroupBase)(tableGroup8)).Name = "tableGroup";
            tableGroup8.ReportItem = this.textBox49;
            ((Telerik.Reporting.GroupBase)(tableGroup11)).Name = "group8";
            tableGroup11.ReportItem = this.textBox11;
            ((Telerik.Reporting.GroupBase)(tableGroup12)).Name = "group9";
            tableGroup12.ReportItem = this.textBox12;
            tableGroup10.ChildGroups.Add(tableGroup11);
            tableGroup10.ChildGroups.Add(tableGroup12);
            ((Telerik.Reporting.GroupBase)(tableGroup10)).Name = "tableGroup1";
            tableGroup10.ReportItem = this.textBox50;
            ((Telerik.Reporting.GroupBase)(tableGroup14)).Name = "group10";
            tableGroup14.ReportItem = this.textBox14;
            ((Telerik.Reporting.GroupBase)(tableGroup15)).Name = "group11";
            tableGroup15.ReportItem = this.textBox16;
            ((Telerik.Reporting.GroupBase)(tableGroup16)).Name = "group12";
            tableGroup16.ReportItem = this.textBox48;
            tableGroup13.ChildGroups.Add(tableGroup14);
            tableGroup13.ChildGroups.Add(tableGroup15);
            tableGroup13.ChildGroups.Add(tableGroup16);
            ((Telerik.Reporting.GroupBase)(tableGroup13)).Name = "group4";
            tableGroup13.ReportItem = this.textBox52;
            ((Telerik.Reporting.GroupBase)(tableGroup18)).Name = "group2";
            tableGroup18.ReportItem = this.textBox31;
            ((Telerik.Reporting.GroupBase)(tableGroup19)).Name = "group15";
            tableGroup19.ReportItem = this.textBox20;
            ((Telerik.Reporting.GroupBase)(tableGroup20)).Name = "group13";
            tableGroup20.ReportItem = this.textBox29;
            tableGroup17.ChildGroups.Add(tableGroup18);
            tableGroup17.ChildGroups.Add(tableGroup19);
            tableGroup17.ChildGroups.Add(tableGroup20);
            ((Telerik.Reporting.GroupBase)(tableGroup17)).Name = "group1";
            tableGroup17.ReportItem = this.textBox22;
            ((Telerik.Reporting.GroupBase)(tableGroup22)).Name = "group19";
            tableGroup22.ReportItem = this.textBox32;
            ((Telerik.Reporting.GroupBase)(tableGroup23)).Name = "group17";
            tableGroup23.ReportItem = this.textBox37;
            ((Telerik.Reporting.GroupBase)(tableGroup24)).Name = "group14";
            tableGroup24.ReportItem = this.textBox33;
            tableGroup21.ChildGroups.Add(tableGroup22);
            tableGroup21.ChildGroups.Add(tableGroup23);
            tableGroup21.ChildGroups.Add(tableGroup24);
            ((Telerik.Reporting.GroupBase)(tableGroup21)).Name = "group18";
            tableGroup21.ReportItem = this.textBox18;
            ((Telerik.Reporting.GroupBase)(tableGroup26)).Name = "group16";
            tableGroup26.ReportItem = this.textBox51;
            tableGroup25.ChildGroups.Add(tableGroup26);
            ((Telerik.Reporting.GroupBase)(tableGroup25)).Name = "group3";
            tableGroup25.ReportItem = this.textBox28;
            ((Telerik.Reporting.GroupBase)(tableGroup28)).Name = "group21";
            tableGroup28.ReportItem = this.textBox55;
            tableGroup27.ChildGroups.Add(tableGroup28);
            ((Telerik.Reporting.GroupBase)(tableGroup27)).Name = "group20";
            tableGroup27.ReportItem = this.textBox54;
            ((Telerik.Reporting.GroupBase)(tableGroup30)).Name = "group23";
            tableGroup30.ReportItem = this.textBox58;
            tableGroup29.ChildGroups.Add(tableGroup30);
            ((Telerik.Reporting.GroupBase)(tableGroup29)).Name = "group22";
            tableGroup29.ReportItem = this.textBox57;
            ((Telerik.Reporting.GroupBase)(tableGroup32)).Name = "group25";
            tableGroup32.ReportItem = this.textBox61;
            tableGroup31.ChildGroups.Add(tableGroup32);
            ((Telerik.Reporting.GroupBase)(tableGroup31)).Name = "group24";
            tableGroup31.ReportItem = this.textBox60;
            this.table2.ColumnGroups.Add(tableGroup8);
            this.table2.ColumnGroups.Add(tableGroup10);
            this.table2.ColumnGroups.Add(tableGroup13);
            this.table2.ColumnGroups.Add(tableGroup17);
            this.table2.ColumnGroups.Add(tableGroup21);
            this.table2.ColumnGroups.Add(tableGroup25);
            this.table2.ColumnGroups.Add(tableGroup27);
            this.table2.ColumnGroups.Add(tableGroup29);
            this.table2.ColumnGroups.Add(tableGroup31);
            this.table2.ColumnHeadersPrintOnEveryPage = true;
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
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
            ((Telerik.Reporting.ReportItem)(this.table2)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791), Telerik.Reporting.Drawing.Unit.Inch(5D));
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Name = "table2";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup33)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup33)).Name = "detailTableGroup";
            this.table2.RowGroups.Add(tableGroup33);
            ((Telerik.Reporting.ReportItem)(this.table2)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.899999141693115), Telerik.Reporting.Drawing.Unit.Inch(0.7499998211860657));
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.table2)).Style.Color = System.Drawing.Color.Transparent;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Name = "textBox3";
            ((Telerik.Reporting.ReportItem)(this.textBox3)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.439029723405838), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox3)).Style.Font.Name = "Segoe UI";
            this.textBox3.Value = "= RowNumber()";
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Name = "textBox5";
            ((Telerik.Reporting.ReportItem)(this.textBox5)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.6176379323005676), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox5)).Style.Font.Name = "Segoe UI";
            this.textBox5.Value = "=Fields.Frequency";
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Name = "textBox6";
            ((Telerik.Reporting.ReportItem)(this.textBox6)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.7098217010498047), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox6)).Style.Font.Name = "Segoe UI";
            this.textBox6.Value = "=Fields.FrequencySlew";
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Name = "textBox7";
            ((Telerik.Reporting.ReportItem)(this.textBox7)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4263545870780945), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox7)).StyleName = "";
            this.textBox7.Value = "=Fields.VoltageA";
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Name = "textBox8";
            ((Telerik.Reporting.ReportItem)(this.textBox8)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.449400931596756), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox8)).StyleName = "";
            this.textBox8.Value = "=Fields.VoltageSlewA";
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Name = "textBox9";
            ((Telerik.Reporting.ReportItem)(this.textBox9)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4724469780921936), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox9)).StyleName = "";
            this.textBox9.Value = "=Fields.FunctionA";
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Name = "textBox23";
            ((Telerik.Reporting.ReportItem)(this.textBox23)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4258933961391449), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox23)).StyleName = "";
            this.textBox23.Value = "=Fields.VoltageB";
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Name = "textBox21";
            ((Telerik.Reporting.ReportItem)(this.textBox21)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4480174481868744), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox21)).StyleName = "";
            this.textBox21.Value = "=Fields.VoltageSlewB";
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Name = "textBox30";
            ((Telerik.Reporting.ReportItem)(this.textBox30)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.47014209628105164), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox30)).StyleName = "";
            this.textBox30.Value = "=Fields.FunctionB";
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Name = "textBox24";
            ((Telerik.Reporting.ReportItem)(this.textBox24)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4258933961391449), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox24)).StyleName = "";
            this.textBox24.Value = "=Fields.VoltageC";
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Name = "textBox38";
            ((Telerik.Reporting.ReportItem)(this.textBox38)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.4480174481868744), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox38)).StyleName = "";
            this.textBox38.Value = "=Fields.VoltageSlewC";
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Name = "textBox34";
            ((Telerik.Reporting.ReportItem)(this.textBox34)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.47014209628105164), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox34)).StyleName = "";
            this.textBox34.Value = "=Fields.FunctionC";
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Name = "textBox53";
            ((Telerik.Reporting.ReportItem)(this.textBox53)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.5127773880958557), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            ((Telerik.Reporting.ReportItemBase)(this.textBox53)).StyleName = "";
            this.textBox53.Value = "=Fields.DwellTime";
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Name = "textBox56";
            ((Telerik.Reporting.ReportItem)(this.textBox56)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.20175372064113617), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox56)).StyleName = "";
            this.textBox56.Value = "=Fields.Repeat";
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Name = "textBox59";
            ((Telerik.Reporting.ReportItem)(this.textBox59)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(0.18925397098064423), Telerik.Reporting.Drawing.Unit.Inch(0.26041653752326965));
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox59)).StyleName = "";
            this.textBox59.Value = "=Fields.Link";
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Name = "textBox62";
            ((Telerik.Reporting.ReportItem)(this.textBox62)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.1934170722961426), Telerik.Reporting.Drawing.Unit.Inch(0.26041656732559204));
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.Color = System.Drawing.Color.Black;
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox62)).StyleName = "";
            this.textBox62.Value = "=Fields.Comment";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(this.table3)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.WaveformData"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table3.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table3.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.2884904742240906)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table3.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266)));
            ((Telerik.Reporting.TableCellContainer)(this.table3.Body)).SetCellContent(0, 0, this.textBox63);
            ((Telerik.Reporting.TableCellContainer)(this.table3.Body)).SetCellContent(1, 0, this.pictureBox1);
            ((Telerik.Reporting.GroupBase)(tableGroup34)).Name = "tableGroup";
            tableGroup34.ReportItem = this.textBox69;
            this.table3.ColumnGroups.Add(tableGroup34);
            ((Telerik.Reporting.ReportItemBase)(this.table3)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox63,
            this.pictureBox1,
            this.textBox69});
            this.table3.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(this.table3)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000002384185791), Telerik.Reporting.Drawing.Unit.Inch(6.699999809265137));
            ((Telerik.Reporting.ReportItemBase)(this.table3)).Name = "table3";
            ((Telerik.Reporting.GroupBase)(tableGroup36)).Name = "group26";
            ((Telerik.Reporting.GroupBase)(tableGroup37)).Name = "group27";
            tableGroup35.ChildGroups.Add(tableGroup36);
            tableGroup35.ChildGroups.Add(tableGroup37);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup35)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup35)).Name = "detailTableGroup";
            this.table3.RowGroups.Add(tableGroup35);
            ((Telerik.Reporting.ReportItem)(this.table3)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(5.247917175292969));
            this.textBox63.KeepTogether = false;
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Name = "textBox63";
            ((Telerik.Reporting.ReportItem)(this.textBox63)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(0.2884904742240906));
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(47)))), ((int)(((byte)(11)))));
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(12D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox63)).Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
            this.textBox63.Value = "=Fields.Title";
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(this.pictureBox1)).Bindings)).Add(new Telerik.Reporting.Binding("Value", "=Fields.GraphImage"));
            ((Telerik.Reporting.ReportItemBase)(this.pictureBox1)).Name = "pictureBox1";
            ((Telerik.Reporting.ReportItem)(this.pictureBox1)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.800000190734863), Telerik.Reporting.Drawing.Unit.Inch(4.654788970947266));
            this.pictureBox1.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.Stretch;
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Binding>)(((Telerik.Reporting.ReportItemBase)(this.table5)).Bindings)).Add(new Telerik.Reporting.Binding("DataSource", "=Fields.TestReportMetadata"));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.0899033546447754)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.9342780113220215)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(1.1497880220413208)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyColumn>)(this.table5.Body.Columns)).Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Inch(3.7260303497314453)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table5.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table5.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747)));
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.TableBodyRow>)(this.table5.Body.Rows)).Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747)));
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(0, 0, this.textBox75);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(1, 0, this.textBox80);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(2, 0, this.textBox82);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(0, 3, this.textBox78);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(1, 3, this.textBox79);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(2, 3, this.textBox77);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(1, 2, this.textBox91);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(2, 2, this.textBox92);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(0, 1, this.textBox83);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(1, 1, this.textBox85);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(2, 1, this.textBox86);
            ((Telerik.Reporting.TableCellContainer)(this.table5.Body)).SetCellContent(0, 2, this.textBox89);
            ((Telerik.Reporting.GroupBase)(tableGroup38)).Name = "tableGroup4";
            tableGroup38.ReportItem = this.textBox76;
            ((Telerik.Reporting.GroupBase)(tableGroup39)).Name = "group32";
            tableGroup39.ReportItem = this.textBox94;
            ((Telerik.Reporting.GroupBase)(tableGroup40)).Name = "group33";
            tableGroup40.ReportItem = this.textBox87;
            ((Telerik.Reporting.GroupBase)(tableGroup41)).Name = "tableGroup5";
            tableGroup41.ReportItem = this.textBox74;
            this.table5.ColumnGroups.Add(tableGroup38);
            this.table5.ColumnGroups.Add(tableGroup39);
            this.table5.ColumnGroups.Add(tableGroup40);
            this.table5.ColumnGroups.Add(tableGroup41);
            ((Telerik.Reporting.ReportItemBase)(this.table5)).Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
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
            this.table5.KeepTogether = false;
            ((Telerik.Reporting.ReportItem)(this.table5)).Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Inch(0.10000000894069672), Telerik.Reporting.Drawing.Unit.Inch(0.6755210161209106));
            ((Telerik.Reporting.ReportItemBase)(this.table5)).Name = "table5";
            ((Telerik.Reporting.GroupBase)(tableGroup43)).Name = "group28";
            ((Telerik.Reporting.GroupBase)(tableGroup44)).Name = "group29";
            ((Telerik.Reporting.GroupBase)(tableGroup45)).Name = "group30";
            tableGroup42.ChildGroups.Add(tableGroup43);
            tableGroup42.ChildGroups.Add(tableGroup44);
            tableGroup42.ChildGroups.Add(tableGroup45);
            ((System.Collections.ObjectModel.Collection<Telerik.Reporting.Grouping>)(((Telerik.Reporting.GroupBase)(tableGroup42)).Groupings)).Add(new Telerik.Reporting.Grouping(null));
            ((Telerik.Reporting.GroupBase)(tableGroup42)).Name = "detailTableGroup1";
            this.table5.RowGroups.Add(tableGroup42);
            ((Telerik.Reporting.ReportItem)(this.table5)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(7.899999618530273), Telerik.Reporting.Drawing.Unit.Inch(1.202082872390747));
            ((Telerik.Reporting.ReportItemBase)(this.table5)).Style.BorderColor.Default = System.Drawing.Color.Gray;
            ((Telerik.Reporting.ReportItemBase)(this.table5)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.table5)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Name = "textBox75";
            ((Telerik.Reporting.ReportItem)(this.textBox75)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0899033546447754), Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632));
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox75)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox75.Value = "Report Print Date:";
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Name = "textBox80";
            ((Telerik.Reporting.ReportItem)(this.textBox80)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0899033546447754), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox80)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox80.Value = "Program Version:";
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Name = "textBox82";
            ((Telerik.Reporting.ReportItem)(this.textBox82)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(1.0899033546447754), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox82)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox82.Value = "AC or DC Source information:";
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Name = "textBox78";
            ((Telerik.Reporting.ReportItem)(this.textBox78)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.726030111312866), Telerik.Reporting.Drawing.Unit.Inch(0.3020833730697632));
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.BorderColor.Default = System.Drawing.Color.Silver;
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dashed;
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.Font.Bold = true;
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.Font.Name = "Segoe UI";
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
            ((Telerik.Reporting.ReportItemBase)(this.textBox78)).Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
            this.textBox78.Value = "=Fields.EquipmentCategory";
            ((Telerik.Reporting.ReportItemBase)(this.textBox79)).Name = "textBox79";
            ((Telerik.Reporting.ReportItem)(this.textBox79)).Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Inch(3.726030111312866), Telerik.Reporting.Drawing.Unit.Inch(0.29999974370002747));
            ((Telerik.Reporting.ReportItemBase)(this.textBox79)).Style.BorderColor.Default = System.Drawing.Color.Silver;
        }
    }
}
