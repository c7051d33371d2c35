using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace NorveRex.Views.Report
{
    /// <summary>
    /// Builds the plain report layouts of the screens' reports: a page header with the title, a
    /// detail section with label and field rows, and tables bound to a collection field of the
    /// single record the report's ObjectDataSource holds.
    /// </summary>
    internal static class ReportLayout
    {
        private const double PageWidth = 7.8;
        private const double RowHeight = 0.25;

        /// <summary>
        /// Gives the report its name, width, page header with the title and an empty detail
        /// section, and returns the detail section for the rows the caller adds.
        /// </summary>
        public static DetailSection Create(Telerik.Reporting.Report report, string name, string title)
        {
            PageHeaderSection pageHeader = new PageHeaderSection();
            pageHeader.Name = "pageHeaderSection1";
            pageHeader.Height = Unit.Inch(0.4);
            TextBox titleBox = NewTextBox(name + "Title", title, 0, PageWidth);
            titleBox.Style.Font.Bold = true;
            titleBox.Style.Font.Size = Unit.Point(14D);
            titleBox.Style.TextAlign = HorizontalAlign.Center;
            pageHeader.Items.AddRange(new ReportItemBase[] { titleBox });

            DetailSection detail = new DetailSection();
            detail.Name = "detailSection1";
            detail.Height = Unit.Inch(0.1);

            report.Items.AddRange(new ReportItemBase[] { pageHeader, detail });
            report.Name = name;
            report.Width = Unit.Inch(PageWidth + 0.2);
            report.PageSettings.Margins = new MarginsU(Unit.Inch(0.2D), Unit.Inch(0.2D), Unit.Inch(0.2D), Unit.Inch(0.2D));
            return detail;
        }

        /// <summary>
        /// Adds one row per label and expression ("=Fields.Model"…) at the top of the section and
        /// returns the position below them.
        /// </summary>
        public static double AddFields(DetailSection section, double top, params string[] labelsAndValues)
        {
            for (int i = 0; i + 1 < labelsAndValues.Length; i += 2)
            {
                TextBox label = NewTextBox(section.Name + "Label" + i, labelsAndValues[i], top, 2);
                label.Style.Font.Bold = true;
                TextBox value = NewTextBox(section.Name + "Value" + i, labelsAndValues[i + 1], top, 4);
                value.Location = new PointU(Unit.Inch(2.2), Unit.Inch(top));
                section.Items.AddRange(new ReportItemBase[] { label, value });
                top += RowHeight;
            }

            Grow(section, top);
            return top;
        }

        /// <summary>
        /// Adds a table whose rows come from the collection named by dataSourceField, one column
        /// per header and field name pair, and returns the position below it.
        /// </summary>
        public static double AddTable(DetailSection section, string name, double top, string dataSourceField, params string[] headersAndFields)
        {
            Table table = new Table();
            table.Name = name;
            int columns = headersAndFields.Length / 2;
            double columnWidth = PageWidth / columns;
            table.Body.Rows.Add(new TableBodyRow(Unit.Inch(RowHeight)));
            for (int column = 0; column < columns; column++)
            {
                TextBox header = NewTextBox(name + "Header" + column, headersAndFields[2 * column], 0, columnWidth);
                header.Style.Font.Bold = true;
                header.Style.BorderStyle.Default = BorderType.Solid;
                TextBox cell = NewTextBox(name + "Cell" + column, "=Fields." + headersAndFields[2 * column + 1], 0, columnWidth);
                cell.Style.BorderStyle.Default = BorderType.Solid;

                table.Body.Columns.Add(new TableBodyColumn(Unit.Inch(columnWidth)));
                table.Body.SetCellContent(0, column, cell);
                TableGroup columnGroup = new TableGroup();
                columnGroup.Name = name + "Group" + column;
                columnGroup.ReportItem = header;
                table.ColumnGroups.Add(columnGroup);
                table.Items.AddRange(new ReportItemBase[] { cell, header });
            }

            TableGroup detailGroup = new TableGroup();
            detailGroup.Name = name + "DetailGroup";
            detailGroup.Groupings.Add(new Grouping(null));
            table.RowGroups.Add(detailGroup);
            table.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields." + dataSourceField));
            table.Location = new PointU(Unit.Inch(0), Unit.Inch(top));
            table.Size = new SizeU(Unit.Inch(PageWidth), Unit.Inch(2 * RowHeight));
            section.Items.AddRange(new ReportItemBase[] { table });
            top += 2 * RowHeight + 0.1;
            Grow(section, top);
            return top;
        }

        /// <summary>
        /// Adds a table of graphs, one row per item of the collection named by dataSourceField:
        /// its Title above the picture bound to its GraphImage. Returns the position below it.
        /// </summary>
        public static double AddGraphTable(DetailSection section, string name, double top, string dataSourceField)
        {
            Table table = new Table();
            table.Name = name;
            TextBox title = NewTextBox(name + "Title", "=Fields.Title", 0, PageWidth);
            title.Style.Font.Bold = true;
            PictureBox picture = new PictureBox();
            picture.Name = name + "Picture";
            picture.Size = new SizeU(Unit.Inch(PageWidth), Unit.Inch(3.5));
            picture.Sizing = ImageSizeMode.ScaleProportional;
            picture.Bindings.Add(new Telerik.Reporting.Binding("Value", "=Fields.GraphImage"));
            table.Body.Columns.Add(new TableBodyColumn(Unit.Inch(PageWidth)));
            table.Body.Rows.Add(new TableBodyRow(Unit.Inch(RowHeight)));
            table.Body.Rows.Add(new TableBodyRow(Unit.Inch(3.5)));
            table.Body.SetCellContent(0, 0, title);
            table.Body.SetCellContent(1, 0, picture);
            TableGroup columnGroup = new TableGroup();
            columnGroup.Name = name + "Group";
            table.ColumnGroups.Add(columnGroup);
            TableGroup detailGroup = new TableGroup();
            detailGroup.Name = name + "DetailGroup";
            detailGroup.Groupings.Add(new Grouping(null));
            table.RowGroups.Add(detailGroup);
            table.Items.AddRange(new ReportItemBase[] { title, picture });
            table.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=Fields." + dataSourceField));
            table.Location = new PointU(Unit.Inch(0), Unit.Inch(top));
            table.Size = new SizeU(Unit.Inch(PageWidth), Unit.Inch(3.5 + RowHeight));
            section.Items.AddRange(new ReportItemBase[] { table });
            top += 3.5 + RowHeight + 0.1;
            Grow(section, top);
            return top;
        }

        private static TextBox NewTextBox(string name, string value, double top, double width)
        {
            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Value = value;
            textBox.Location = new PointU(Unit.Inch(0), Unit.Inch(top));
            textBox.Size = new SizeU(Unit.Inch(width), Unit.Inch(RowHeight));
            textBox.Style.Font.Name = "Segoe UI";
            textBox.Style.VerticalAlign = VerticalAlign.Middle;
            return textBox;
        }

        private static void Grow(DetailSection section, double bottom)
        {
            section.Height = Unit.Inch(bottom);
        }
    }
}
