using System.ComponentModel;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace NorveRex.Views.TestStandards.Core
{
    /// <summary>
    /// Layout shared by the firmware-mode, SEMI F47, IEC and switching-transient reports: a title in the
    /// page header, then in the detail section one "label: value" line per field of the report's data
    /// object and one table per collection of it.
    /// </summary>
    public abstract class TestStandardReportBase : Telerik.Reporting.Report
    {
        private const double RowHeight = 0.25;
        private readonly DetailSection detailSection;
        private double top;
        private int itemNo;

        protected TestStandardReportBase(string name, string title)
        {
            ((ISupportInitialize)this).BeginInit();
            var pageHeaderSection = new PageHeaderSection { Name = "pageHeaderSection1", Height = Unit.Inch(0.5) };
            var titleTextBox = new TextBox { Name = "titleTextBox", Value = title, Location = new PointU(Unit.Inch(0.1), Unit.Inch(0.1)), Size = new SizeU(Unit.Inch(7.3), Unit.Inch(0.3)) };
            titleTextBox.Style.Font.Bold = true;
            titleTextBox.Style.Font.Size = Unit.Point(14);
            pageHeaderSection.Items.Add(titleTextBox);
            detailSection = new DetailSection { Name = "detailSection1" };
            Items.AddRange(new ReportItemBase[] { pageHeaderSection, detailSection });
            Name = name;
            PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            PageSettings.Margins = new MarginsU(Unit.Inch(0.4), Unit.Inch(0.4), Unit.Inch(0.4), Unit.Inch(0.4));
            Width = Unit.Inch(7.5);
            ((ISupportInitialize)this).EndInit();
        }

        /// <summary>
        /// A line showing the label and the value of the data object's field.
        /// </summary>
        protected void AddField(string label, string fieldName)
        {
            detailSection.Items.Add(new TextBox { Name = "textBox" + (++itemNo), Value = "=\"" + label + ": \" + Fields." + fieldName, Location = new PointU(Unit.Inch(0.1), Unit.Inch(top)), Size = new SizeU(Unit.Inch(7.3), Unit.Inch(RowHeight)) });
            top += RowHeight;
        }

        /// <summary>
        /// A caption line.
        /// </summary>
        protected void AddHeading(string text)
        {
            var heading = new TextBox { Name = "textBox" + (++itemNo), Value = text, Location = new PointU(Unit.Inch(0.1), Unit.Inch(top + 0.1)), Size = new SizeU(Unit.Inch(7.3), Unit.Inch(RowHeight)) };
            heading.Style.Font.Bold = true;
            detailSection.Items.Add(heading);
            top += RowHeight + 0.1;
        }

        /// <summary>
        /// A table with one row per item of the collection field; each column is "Header|Expression",
        /// where the expression is read on the item (for example "Name|=Fields.Name"); a column
        /// "Header|Expression|image" shows the expression's image (a System.Drawing.Image).
        /// </summary>
        protected void AddTable(string collectionFieldName, params string[] columns)
        {
            var table = new Table { Name = "table" + (++itemNo), Location = new PointU(Unit.Inch(0.1), Unit.Inch(top)), Size = new SizeU(Unit.Inch(7.3), Unit.Inch(RowHeight * 2)) };
            table.Bindings.Add(new Binding("DataSource", "=Fields." + collectionFieldName));
            table.Body.Rows.Add(new TableBodyRow(Unit.Inch(RowHeight)));
            for (int i = 0; i < columns.Length; i++)
            {
                string[] column = columns[i].Split('|');
                var header = new TextBox { Name = "textBox" + (++itemNo), Value = column[0] };
                header.Style.Font.Bold = true;
                ReportItem cell;
                if (column.Length > 2 && column[2] == "image")
                {
                    cell = new PictureBox { Name = "pictureBox" + (++itemNo), Value = column[1], Sizing = ImageSizeMode.ScaleProportional };
                }
                else
                {
                    cell = new TextBox { Name = "textBox" + (++itemNo), Value = column[1] };
                }
                table.Body.Columns.Add(new TableBodyColumn(Unit.Inch(7.3 / columns.Length)));
                table.Body.SetCellContent(0, i, cell);
                table.ColumnGroups.Add(new TableGroup { Name = "tableGroup" + i, ReportItem = header });
                table.Items.AddRange(new ReportItemBase[] { cell, header });
            }
            var detailGroup = new TableGroup { Name = "detailTableGroup" };
            detailGroup.Groupings.Add(new Grouping(null));
            table.RowGroups.Add(detailGroup);
            detailSection.Items.Add(table);
            top += RowHeight * 2 + 0.1;
            detailSection.Height = Unit.Inch(top);
        }
    }
}
