// Stands in for Telerik Reporting: the report items, tables, groups and data bindings a report is built from.
using System.Collections.Generic;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
    /// <summary>
    /// Sets a property of a report item from an expression when the report is processed.
    /// </summary>
    public class Binding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Binding"/> class.
        /// </summary>
        public Binding(string path, string expression)
        {
            Path = path;
            Expression = expression;
        }

        /// <summary>Gets the name of the property set, e.g. "Value" or "DataSource".</summary>
        public string Path { get; }

        /// <summary>Gets the expression, e.g. "=Fields.Voltage".</summary>
        public string Expression { get; }
    }

    /// <summary>
    /// Anything a report holds: the report, its sections and their items.
    /// </summary>
    public abstract class ReportItemBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportItemBase"/> class.
        /// </summary>
        protected ReportItemBase()
        {
            Items = new ReportObjectCollection<ReportItemBase>();
        }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets the style.</summary>
        public Style Style { get; } = new Style();

        /// <summary>Gets or sets the name of a style rule of the report's style sheet.</summary>
        public string StyleName { get; set; }

        /// <summary>Gets the bindings set when the report is processed.</summary>
        public ReportObjectCollection<Binding> Bindings { get; } = new ReportObjectCollection<Binding>();

        /// <summary>Gets the items inside this one.</summary>
        public ReportObjectCollection<ReportItemBase> Items { get; }
    }

    /// <summary>
    /// An item placed in a section or a cell, with a size and a position.
    /// </summary>
    public abstract class ReportItem : ReportItemBase
    {
        /// <summary>Gets or sets the size.</summary>
        public SizeU Size { get; set; }

        /// <summary>Gets or sets the position in the container.</summary>
        public PointU Location { get; set; }

        /// <summary>Gets or sets a value indicating whether the item is kept on one page.</summary>
        public bool KeepTogether { get; set; } = true;
    }

    /// <summary>
    /// An item showing text.
    /// </summary>
    public abstract class TextItemBase : ReportItem
    {
        /// <summary>Gets or sets the text, or an expression starting with "=".</summary>
        public string Value { get; set; }

        /// <summary>Gets or sets a value indicating whether the item may shrink to its text.</summary>
        public bool CanShrink { get; set; }
    }

    /// <summary>A box of text.</summary>
    public class TextBox : TextItemBase
    {
    }

    /// <summary>A box of formatted text.</summary>
    public class HtmlTextBox : TextItemBase
    {
    }

    /// <summary>
    /// A picture.
    /// </summary>
    public class PictureBox : ReportItem
    {
        /// <summary>Gets or sets the picture, or an expression giving it.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets how the picture fills the box.</summary>
        public ImageSizeMode Sizing { get; set; }
    }

    /// <summary>
    /// A column of a table body.
    /// </summary>
    public class TableBodyColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableBodyColumn"/> class.
        /// </summary>
        public TableBodyColumn(Unit width)
        {
            Width = width;
        }

        /// <summary>Gets the width.</summary>
        public Unit Width { get; }
    }

    /// <summary>
    /// A row of a table body.
    /// </summary>
    public class TableBodyRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableBodyRow"/> class.
        /// </summary>
        public TableBodyRow(Unit height)
        {
            Height = height;
        }

        /// <summary>Gets the height.</summary>
        public Unit Height { get; }
    }

    /// <summary>
    /// A grid of cells, each holding one report item.
    /// </summary>
    public abstract class TableCellContainer
    {
        private readonly Dictionary<KeyValuePair<int, int>, ReportItem> cells = new Dictionary<KeyValuePair<int, int>, ReportItem>();

        /// <summary>
        /// Puts an item into the cell at the row and column.
        /// </summary>
        public void SetCellContent(int rowIndex, int columnIndex, ReportItem item)
        {
            cells[new KeyValuePair<int, int>(rowIndex, columnIndex)] = item;
        }

        /// <summary>
        /// Gets the item in the cell at the row and column, or null.
        /// </summary>
        public ReportItem GetCellContent(int rowIndex, int columnIndex)
        {
            cells.TryGetValue(new KeyValuePair<int, int>(rowIndex, columnIndex), out ReportItem item);
            return item;
        }
    }

    /// <summary>
    /// The body of a table: its columns, rows and cells.
    /// </summary>
    public class TableBody : TableCellContainer
    {
        /// <summary>Gets the columns.</summary>
        public ReportObjectCollection<TableBodyColumn> Columns { get; } = new ReportObjectCollection<TableBodyColumn>();

        /// <summary>Gets the rows.</summary>
        public ReportObjectCollection<TableBodyRow> Rows { get; } = new ReportObjectCollection<TableBodyRow>();
    }

    /// <summary>
    /// Groups data records by an expression; a null expression makes one group per record.
    /// </summary>
    public class Grouping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Grouping"/> class.
        /// </summary>
        public Grouping(string expression)
        {
            Expression = expression;
        }

        /// <summary>Gets the expression.</summary>
        public string Expression { get; }
    }

    /// <summary>
    /// A group of a report or a table.
    /// </summary>
    public abstract class GroupBase
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets the groupings.</summary>
        public ReportObjectCollection<Grouping> Groupings { get; } = new ReportObjectCollection<Grouping>();
    }

    /// <summary>
    /// A row or column group of a table, with the item heading it.
    /// </summary>
    public class TableGroup : GroupBase
    {
        /// <summary>Gets or sets the item heading the group.</summary>
        public ReportItemBase ReportItem { get; set; }

        /// <summary>Gets the groups inside this one.</summary>
        public ReportObjectCollection<TableGroup> ChildGroups { get; } = new ReportObjectCollection<TableGroup>();
    }

    /// <summary>
    /// A group of the report, with its header and footer sections.
    /// </summary>
    public class Group : GroupBase
    {
        /// <summary>Gets or sets the header section.</summary>
        public GroupHeaderSection GroupHeader { get; set; }

        /// <summary>Gets or sets the footer section.</summary>
        public GroupFooterSection GroupFooter { get; set; }
    }

    /// <summary>
    /// A table: a header from its column groups and a body repeated for each record of its data.
    /// </summary>
    public class Table : ReportItem
    {
        /// <summary>Gets the body.</summary>
        public TableBody Body { get; } = new TableBody();

        /// <summary>Gets the column groups.</summary>
        public ReportObjectCollection<TableGroup> ColumnGroups { get; } = new ReportObjectCollection<TableGroup>();

        /// <summary>Gets the row groups.</summary>
        public ReportObjectCollection<TableGroup> RowGroups { get; } = new ReportObjectCollection<TableGroup>();

        /// <summary>Gets or sets the records the body is repeated for.</summary>
        public object DataSource { get; set; }

        /// <summary>Gets or sets a value indicating whether the header repeats on every page.</summary>
        public bool ColumnHeadersPrintOnEveryPage { get; set; }
    }
}
