// Stands in for Telerik UI for WPF: the grid view, its columns, its edit and selection events and its export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A grid of items with Telerik's column, edit, validation and selection events.
    /// </summary>
    public class RadGridView : GridViewDataControl
    {
    }

    /// <summary>
    /// A grid column that shows and edits its value as text.
    /// </summary>
    public class GridViewColumn : DataGridTextColumn
    {
        /// <summary>Identifies <see cref="IsVisible"/>.</summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(
            nameof(IsVisible), typeof(bool), typeof(GridViewColumn), new PropertyMetadata(true, OnIsVisibleChanged));

        private string uniqueName;

        /// <summary>
        /// Gets or sets the name the column is found by; by default the path it is bound to.
        /// </summary>
        public string UniqueName
        {
            get { return uniqueName ?? (Binding as Binding)?.Path?.Path; }
            set { uniqueName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column is shown.
        /// </summary>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridViewColumn)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// A grid column bound to a member of the row's item.
    /// </summary>
    public class GridViewDataColumn : GridViewColumn
    {
        /// <summary>
        /// Gets or sets the binding to the member the column shows.
        /// </summary>
        public BindingBase DataMemberBinding
        {
            get { return Binding; }
            set { Binding = value; }
        }
    }

    /// <summary>
    /// The columns of a grid, found by position or by unique name.
    /// </summary>
    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        /// <summary>
        /// Gets the column with the given unique name.
        /// </summary>
        /// <exception cref="KeyNotFoundException">No column has that name.</exception>
        public GridViewColumn this[string uniqueName]
        {
            get
            {
                GridViewColumn column = this.FirstOrDefault(c => c.UniqueName == uniqueName);
                if (column == null)
                {
                    throw new KeyNotFoundException("No column named " + uniqueName);
                }

                return column;
            }
        }
    }

    /// <summary>
    /// Tells a cell's validation handler the typed value; the handler answers through
    /// <see cref="IsValid"/> and <see cref="ErrorMessage"/>.
    /// </summary>
    public class GridViewCellValidatingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewCellValidatingEventArgs"/> class.
        /// </summary>
        public GridViewCellValidatingEventArgs(GridViewCellBase cell, object newValue)
        {
            Cell = cell;
            NewValue = newValue;
        }

        /// <summary>Gets the cell being edited.</summary>
        public GridViewCellBase Cell { get; }

        /// <summary>Gets the typed value.</summary>
        public object NewValue { get; }

        /// <summary>Gets or sets a value indicating whether the typed value may be kept.</summary>
        public bool IsValid { get; set; } = true;

        /// <summary>Gets or sets the message shown when the value is refused.</summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Tells which items are about to be selected.
    /// </summary>
    public class SelectionChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangingEventArgs"/> class.
        /// </summary>
        public SelectionChangingEventArgs(IList addedItems)
        {
            AddedItems = addedItems;
        }

        /// <summary>Gets the items being selected.</summary>
        public IList AddedItems { get; }
    }

    /// <summary>
    /// Tells which items were selected.
    /// </summary>
    public class SelectionChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangeEventArgs"/> class.
        /// </summary>
        public SelectionChangeEventArgs(IList addedItems)
        {
            AddedItems = addedItems;
        }

        /// <summary>Gets the items selected.</summary>
        public IList AddedItems { get; }
    }

    /// <summary>
    /// Tells the value of a cell before and after an edit.
    /// </summary>
    public class GridViewCellEditEndedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewCellEditEndedEventArgs"/> class.
        /// </summary>
        public GridViewCellEditEndedEventArgs(GridViewCellBase cell, object oldData, object newData)
        {
            Cell = cell;
            OldData = oldData;
            NewData = newData;
        }

        /// <summary>Gets the edited cell.</summary>
        public GridViewCellBase Cell { get; }

        /// <summary>Gets the value before the edit.</summary>
        public object OldData { get; }

        /// <summary>Gets the value after the edit.</summary>
        public object NewData { get; }
    }

    /// <summary>
    /// Tells the edited item of a row and its values before the edit, by column unique name.
    /// </summary>
    public class GridViewRowEditEndedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewRowEditEndedEventArgs"/> class.
        /// </summary>
        public GridViewRowEditEndedEventArgs(object editedItem, IDictionary<string, object> oldValues)
        {
            EditedItem = editedItem;
            OldValues = oldValues;
        }

        /// <summary>Gets the item of the edited row.</summary>
        public object EditedItem { get; }

        /// <summary>Gets the values of the row's columns before the edit.</summary>
        public IDictionary<string, object> OldValues { get; }
    }

    /// <summary>
    /// The current cell of a grid: its row's item and its column.
    /// </summary>
    public class GridViewCellInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewCellInfo"/> class.
        /// </summary>
        public GridViewCellInfo(object item, GridViewColumn column)
        {
            Item = item;
            Column = column;
        }

        /// <summary>Gets the item of the cell's row, or null when no row is current.</summary>
        public object Item { get; }

        /// <summary>Gets the column of the cell.</summary>
        public GridViewColumn Column { get; }
    }

    /// <summary>
    /// The file formats a grid exports to.
    /// </summary>
    public enum ExportFormat
    {
        /// <summary>An Excel XML spreadsheet.</summary>
        ExcelML,

        /// <summary>Tab-separated lines of quoted values.</summary>
        Text,
    }

    /// <summary>
    /// How a grid is exported.
    /// </summary>
    public class GridViewExportOptions
    {
        /// <summary>Gets or sets the file format.</summary>
        public ExportFormat Format { get; set; }

        /// <summary>Gets or sets a value indicating whether the column headers are written first.</summary>
        public bool ShowColumnHeaders { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether column footers are written; the grid has none.</summary>
        public bool ShowColumnFooters { get; set; }

        /// <summary>Gets or sets a value indicating whether group footers are written; the grid has no groups.</summary>
        public bool ShowGroupFooters { get; set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// A cell of a grid, as an edit event tells it.
    /// </summary>
    public class GridViewCellBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewCellBase"/> class.
        /// </summary>
        public GridViewCellBase(GridViewColumn column)
        {
            Column = column;
        }

        /// <summary>Gets the column of the cell.</summary>
        public GridViewColumn Column { get; }
    }

    /// <summary>
    /// The data grid under <see cref="RadGridView"/>: it turns generated columns into
    /// <see cref="GridViewDataColumn"/>s and raises Telerik's edit and selection events.
    /// </summary>
    public class GridViewDataControl : DataGrid
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private bool syncingColumns;
        private object editedRowItem;
        private Dictionary<string, object> editedRowOldValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewDataControl"/> class.
        /// </summary>
        public GridViewDataControl()
        {
            columns.CollectionChanged += OnColumnsChanged;
            base.Columns.CollectionChanged += OnBaseColumnsChanged;
        }

        /// <summary>
        /// Occurs when a typed cell value is about to be committed; a handler may refuse it.
        /// </summary>
        public event EventHandler<GridViewCellValidatingEventArgs> CellValidating;

        /// <summary>
        /// Occurs after a cell edit was committed.
        /// </summary>
        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;

        /// <summary>
        /// Occurs after a row edit was committed.
        /// </summary>
        public event EventHandler<GridViewRowEditEndedEventArgs> RowEditEnded;

        /// <summary>
        /// Occurs when the selection is about to change.
        /// </summary>
        public event EventHandler<SelectionChangingEventArgs> SelectionChanging;

        /// <summary>
        /// Occurs after the selection changed.
        /// </summary>
        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        /// <summary>
        /// Gets the columns of the grid.
        /// </summary>
        public new GridViewColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// Gets the current cell; its item is null when no row is current.
        /// </summary>
        public GridViewCellInfo CurrentCellInfo
        {
            get { return new GridViewCellInfo(CurrentItem == CollectionView.NewItemPlaceholder ? null : CurrentItem, CurrentColumn as GridViewColumn); }
        }

        /// <summary>
        /// Ends an open edit and shows the items again from their source.
        /// </summary>
        public void Rebind()
        {
            CommitEdit(DataGridEditingUnit.Row, true);
            Items.Refresh();
        }

        /// <summary>
        /// Scrolls the row at the index into view.
        /// </summary>
        public void ScrollIndexIntoView(int index)
        {
            if (index >= 0 && index < Items.Count)
            {
                ScrollIntoView(Items[index]);
            }
        }

        /// <summary>
        /// Writes the grid's visible columns and rows to the stream in the format the options name.
        /// </summary>
        public void Export(Stream stream, GridViewExportOptions options)
        {
            List<DataGridColumn> visible = base.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            List<string[]> rows = new List<string[]>();
            if (options.ShowColumnHeaders)
            {
                rows.Add(visible.Select(c => Convert.ToString(c.Header, CultureInfo.InvariantCulture)).ToArray());
            }

            foreach (object item in Items)
            {
                if (item != CollectionView.NewItemPlaceholder)
                {
                    rows.Add(visible.Select(c => Convert.ToString(ReadValue(item, c), CultureInfo.InvariantCulture)).ToArray());
                }
            }

            StringBuilder text = new StringBuilder();
            if (options.Format == ExportFormat.Text)
            {
                rows.ForEach(r => text.Append(string.Join("\t", r.Select(v => "\"" + v + "\""))).Append("\r\n"));
            }
            else
            {
                text.Append("<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n");
                text.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n<Worksheet ss:Name=\"Sheet1\">\r\n<Table>\r\n");
                rows.ForEach(r => text.Append("<Row>").Append(string.Concat(r.Select(v => "<Cell><Data ss:Type=\"String\">" + SecurityElement.Escape(v) + "</Data></Cell>"))).Append("</Row>\r\n"));
                text.Append("</Table>\r\n</Worksheet>\r\n</Workbook>\r\n");
            }

            byte[] bytes = Encoding.UTF8.GetBytes(text.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Turns a generated column into a <see cref="GridViewDataColumn"/> named after its member.
        /// </summary>
        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            base.OnAutoGeneratingColumn(e);
            if (!e.Cancel && !(e.Column is GridViewColumn))
            {
                e.Column = new GridViewDataColumn
                {
                    Header = e.Column.Header,
                    UniqueName = e.PropertyName,
                    DataMemberBinding = new Binding(e.PropertyName),
                    IsReadOnly = e.Column.IsReadOnly,
                };
            }
        }

        /// <summary>
        /// Notes the row's values before its first cell edit.
        /// </summary>
        protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
        {
            base.OnBeginningEdit(e);
            if (!e.Cancel && editedRowItem != e.Row.Item)
            {
                editedRowItem = e.Row.Item;
                editedRowOldValues = columns.Where(c => c.UniqueName != null).GroupBy(c => c.UniqueName).ToDictionary(g => g.Key, g => ReadValue(editedRowItem, g.First()));
            }
        }

        /// <summary>
        /// Lets CellValidating refuse a typed value, then raises CellEditEnded once it is committed.
        /// </summary>
        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            if (e.Cancel || e.EditAction != DataGridEditAction.Commit)
            {
                return;
            }

            object item = e.Row.Item;
            GridViewCellBase cell = new GridViewCellBase(e.Column as GridViewColumn);
            object oldValue = ReadValue(item, e.Column);
            TextBox editor = e.EditingElement as TextBox;
            GridViewCellValidatingEventArgs validating = new GridViewCellValidatingEventArgs(cell, editor != null ? editor.Text : oldValue);
            CellValidating?.Invoke(this, validating);
            if (!validating.IsValid)
            {
                e.Cancel = true;
                if (editor != null)
                {
                    editor.BorderBrush = Brushes.Red;
                    editor.ToolTip = validating.ErrorMessage;
                }

                return;
            }

            Dispatcher.BeginInvoke(new Action(() => CellEditEnded?.Invoke(this, new GridViewCellEditEndedEventArgs(cell, oldValue, ReadValue(item, e.Column)))));
        }

        /// <summary>
        /// Raises RowEditEnded once a row edit is committed.
        /// </summary>
        protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
        {
            base.OnRowEditEnding(e);
            if (e.Cancel)
            {
                return;
            }

            object item = e.Row.Item;
            IDictionary<string, object> oldValues = editedRowOldValues ?? new Dictionary<string, object>();
            editedRowItem = null;
            editedRowOldValues = null;
            if (e.EditAction == DataGridEditAction.Commit)
            {
                Dispatcher.BeginInvoke(new Action(() => RowEditEnded?.Invoke(this, new GridViewRowEditEndedEventArgs(item, oldValues))));
            }
        }

        /// <summary>
        /// Raises SelectionChanging, the base selection event and SelectionChanged.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            SelectionChanging?.Invoke(this, new SelectionChangingEventArgs(e.AddedItems));
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(e.AddedItems));
        }

        private static object ReadValue(object item, DataGridColumn column)
        {
            string path = ((column as DataGridBoundColumn)?.Binding as Binding)?.Path?.Path;
            if (string.IsNullOrEmpty(path) || path == ".")
            {
                return string.IsNullOrEmpty(path) ? null : item;
            }

            object value = item;
            foreach (string member in path.Split('.'))
            {
                value = value?.GetType().GetProperty(member)?.GetValue(value, null);
            }

            return value;
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SyncColumns(() =>
            {
                base.Columns.OfType<GridViewColumn>().Except(columns).ToList().ForEach(c => base.Columns.Remove(c));
                columns.Where(c => !base.Columns.Contains(c)).ToList().ForEach(c => base.Columns.Add(c));
            });
        }

        private void OnBaseColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SyncColumns(() =>
            {
                columns.Except(base.Columns.OfType<GridViewColumn>()).ToList().ForEach(c => columns.Remove(c));
                base.Columns.OfType<GridViewColumn>().Where(c => !columns.Contains(c)).ToList().ForEach(c => columns.Add(c));
            });
        }

        private void SyncColumns(Action sync)
        {
            if (!syncingColumns)
            {
                syncingColumns = true;
                try
                {
                    sync();
                }
                finally
                {
                    syncingColumns = false;
                }
            }
        }
    }
}
