// Stand-in for Janus.Windows.GridEX (Janus WinForms grid): GridEX is a WinForms DataGridView that shows the rows it is
// bound to. Its columns come from the layout string (entries "Key" or "Key=DataMember", ';'-separated; an empty data
// member gives an unbound column) or, without a layout, from the bound items' properties. FormattingRow is raised for
// each row as it is drawn, and the text, image, tooltip and colour its handler sets on the cells are shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public enum HideSelection { Highlight, HighlightInactive }

    public enum TabKeyBehavior { ControlNavigation, ColumnNavigation }

    public enum ButtonAppearance { Regular, Flat }

    public enum ColumnCompareTarget { Value, Text }

    public enum CellButtonDisplayMode { DefaultButton, OnlyIfEditing }

    public enum RowType { Record, GroupHeader, NewRecord }

    public class GridEXLayout
    {
        public string LayoutString { get; set; }
    }

    public class GridEXFormatStyle
    {
        public GridEXFormatStyle()
        {
        }

        public GridEXFormatStyle(GridEXFormatStyle style)
        {
            if (style != null)
                ForeColor = style.ForeColor;
        }

        public Color ForeColor { get; set; } = Color.Empty;
    }

    public class GridEXEditorsControlStyle
    {
        public ButtonAppearance ButtonAppearance { get; set; }
    }

    public class GridEXValueListItem
    {
        public GridEXValueListItem(object value, string text)
        {
            Value = value;
            Text = text;
        }

        public object Value { get; }

        public string Text { get; }
    }

    public class GridEXValueListItemCollection : List<GridEXValueListItem>
    {
    }

    /// <summary>A grid column; its settings ride on the DataGridView column's Tag.</summary>
    public class GridEXColumn
    {
        internal readonly DataGridViewColumn _column;

        internal GridEXColumn(DataGridViewColumn column)
        {
            _column = column;
        }

        public string Key
        {
            get { return _column.Name; }
        }

        public string DataMember
        {
            get { return _column.DataPropertyName; }
        }

        public string Caption
        {
            get { return _column.HeaderText; }
            set { _column.HeaderText = value; }
        }

        public CellButtonDisplayMode EditButtonDisplayMode { get; set; }

        public bool HasValueList { get; set; }

        public GridEXValueListItemCollection ValueList { get; } = new GridEXValueListItemCollection();

        public ColumnCompareTarget CompareTarget { get; set; }

        internal static GridEXColumn Of(DataGridViewColumn column)
        {
            if (!(column.Tag is GridEXColumn))
                column.Tag = new GridEXColumn(column);
            return (GridEXColumn)column.Tag;
        }
    }

    public class GridEXColumnCollection : IEnumerable
    {
        private readonly DataGridView _grid;

        internal GridEXColumnCollection(DataGridView grid)
        {
            _grid = grid;
        }

        public int Count
        {
            get { return _grid.Columns.Count; }
        }

        public GridEXColumn this[int index]
        {
            get { return GridEXColumn.Of(_grid.Columns[index]); }
        }

        public GridEXColumn this[string key]
        {
            get { return _grid.Columns.Contains(key) ? GridEXColumn.Of(_grid.Columns[key]) : null; }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (DataGridViewColumn column in _grid.Columns)
                yield return GridEXColumn.Of(column);
        }
    }

    public class GridEXTable
    {
        internal GridEXTable(DataGridView grid)
        {
            Columns = new GridEXColumnCollection(grid);
        }

        public GridEXColumnCollection Columns { get; }

        public GridEXFormatStyle RowFormatStyle { get; set; } = new GridEXFormatStyle();
    }

    public class GridEXCell
    {
        internal GridEXCell(GridEXColumn column, object value, string text)
        {
            Column = column;
            Value = value;
            Text = text;
        }

        public GridEXColumn Column { get; }

        public object Value { get; set; }

        public string Text { get; set; }

        public Image Image { get; set; }

        public GridEXFormatStyle FormatStyle { get; set; }

        public string ToolTipText { get; set; }
    }

    public class GridEXCellCollection
    {
        private readonly List<GridEXCell> _cells;

        internal GridEXCellCollection(List<GridEXCell> cells)
        {
            _cells = cells;
        }

        public int Count
        {
            get { return _cells.Count; }
        }

        public GridEXCell this[int index]
        {
            get { return _cells[index]; }
        }

        public GridEXCell this[string key]
        {
            get { return _cells.Find(c => c.Column.Key == key); }
        }
    }

    public class GridEXRow
    {
        internal GridEXRow(GridEX grid, DataGridViewRow row)
        {
            GridEX = grid;
            DataRow = row.DataBoundItem;
            RowType = row.IsNewRow ? RowType.NewRecord : RowType.Record;
            List<GridEXCell> cells = new List<GridEXCell>();
            foreach (DataGridViewColumn column in grid.Columns)
            {
                GridEXColumn gridColumn = GridEXColumn.Of(column);
                object value = row.Cells[column.Index].Value;
                cells.Add(new GridEXCell(gridColumn, value, GridEX.DisplayText(gridColumn, value)));
            }
            Cells = new GridEXCellCollection(cells);
        }

        public GridEX GridEX { get; }

        public object DataRow { get; }

        public RowType RowType { get; }

        public GridEXCellCollection Cells { get; }
    }

    public class GridEXSelectedItem
    {
        private readonly GridEXRow _row;

        internal GridEXSelectedItem(GridEXRow row)
        {
            _row = row;
        }

        public RowType RowType
        {
            get { return _row.RowType; }
        }

        public GridEXRow GetRow()
        {
            return _row;
        }
    }

    public class GridEXSelectedItemCollection
    {
        private readonly GridEX _grid;

        internal GridEXSelectedItemCollection(GridEX grid)
        {
            _grid = grid;
        }

        private List<GridEXSelectedItem> Items
        {
            get
            {
                List<GridEXSelectedItem> items = new List<GridEXSelectedItem>();
                foreach (DataGridViewRow row in _grid.SelectedRows)
                    items.Add(new GridEXSelectedItem(new GridEXRow(_grid, row)));
                return items;
            }
        }

        public int Count
        {
            get { return _grid.SelectedRows.Count; }
        }

        public GridEXSelectedItem this[int index]
        {
            get { return Items[index]; }
        }

        public void Clear()
        {
            _grid.ClearSelection();
        }
    }

    public class RowLoadEventArgs : EventArgs
    {
        public RowLoadEventArgs(GridEXRow row)
        {
            Row = row;
        }

        public GridEXRow Row { get; }
    }

    public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);

    public class GridEX : DataGridView
    {
        private GridEXLayout _designTimeLayout;
        private object _bindingSource;
        private string _bindingMember;
        private readonly Dictionary<Point, Image> _images = new Dictionary<Point, Image>();

        public GridEX()
        {
            RootTable = new GridEXTable(this);
            SelectedItems = new GridEXSelectedItemCollection(this);
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            BackgroundColor = SystemColors.Window;
        }

        public GridEXTable RootTable { get; }

        public GridEXSelectedItemCollection SelectedItems { get; }

        public GridEXEditorsControlStyle EditorsControlStyle { get; } = new GridEXEditorsControlStyle();

        /// <summary>
        /// Only stored in this stub, so no group-by box is shown and rows are never grouped, unlike
        /// Janus, where true shows a box above the grid into which column headers are dragged to
        /// group the rows.
        /// </summary>
        public bool GroupByBoxVisible { get; set; }

        /// <summary>
        /// Stored and never read here, so the selection is drawn by DataGridView whether or not the
        /// grid has focus; in Janus this setting chooses how selected rows look when the grid is
        /// inactive.
        /// </summary>
        public HideSelection HideSelection { get; set; }

        /// <summary>
        /// Stored and never read here, so the Tab key keeps DataGridView's own handling; in Janus
        /// this setting chooses whether Tab moves to the next control or to the next column.
        /// </summary>
        public TabKeyBehavior TabKeyBehavior { get; set; }

        /// <summary>Raised for each row as it is drawn, so that its handler can set the cells' text, image and style.</summary>
        public event RowLoadEventHandler FormattingRow;

        /// <summary>
        /// Only the ';'-separated form is read here; a layout string saved by the Janus designer,
        /// which is XML, would be split on its ';' characters into meaningless columns instead of
        /// being loaded.
        /// </summary>
        public GridEXLayout DesignTimeLayout
        {
            get { return _designTimeLayout; }
            set
            {
                _designTimeLayout = value;
                Columns.Clear();
                string layout = value == null ? null : value.LayoutString;
                AutoGenerateColumns = string.IsNullOrEmpty(layout);
                if (AutoGenerateColumns)
                    return;
                foreach (string entry in layout.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = entry.Split('=');
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    column.Name = parts[0].Trim();
                    column.HeaderText = column.Name;
                    column.DataPropertyName = (parts.Length > 1 ? parts[1] : parts[0]).Trim();
                    Columns.Add(column);
                }
            }
        }

        /// <summary>Binds the grid to the list that the named property of the source returns.</summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            _bindingSource = dataSource;
            _bindingMember = dataMember;
            Refetch();
        }

        /// <summary>Reads the bound list again and shows its rows.</summary>
        public void Refetch()
        {
            object data = DataSource;
            if (_bindingSource != null)
                data = string.IsNullOrEmpty(_bindingMember) ? _bindingSource : TypeDescriptor.GetProperties(_bindingSource)[_bindingMember].GetValue(_bindingSource);
            DataSource = null;
            DataSource = data;
        }

        internal static string DisplayText(GridEXColumn column, object value)
        {
            if (column.HasValueList)
            {
                foreach (GridEXValueListItem item in column.ValueList)
                {
                    if (Equals(item.Value, value))
                        return item.Text;
                }
            }
            return value == null ? string.Empty : value.ToString();
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            GridEXRow row = new GridEXRow(this, Rows[e.RowIndex]);
            if (FormattingRow != null)
                FormattingRow(this, new RowLoadEventArgs(row));
            GridEXCell cell = row.Cells[e.ColumnIndex];
            e.Value = cell.Text;
            e.FormattingApplied = true;
            GridEXFormatStyle style = cell.FormatStyle ?? RootTable.RowFormatStyle;
            if (style != null && !style.ForeColor.IsEmpty)
                e.CellStyle.ForeColor = style.ForeColor;
            Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = cell.ToolTipText ?? string.Empty;
            Point key = new Point(e.ColumnIndex, e.RowIndex);
            if (cell.Image != null)
            {
                _images[key] = cell.Image;
                e.CellStyle.Padding = new Padding(cell.Image.Width + 2, 0, 0, 0);
            }
            else
                _images.Remove(key);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            Image image;
            if (e.Handled || !_images.TryGetValue(new Point(e.ColumnIndex, e.RowIndex), out image))
                return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            e.Graphics.DrawImage(image, e.CellBounds.Left + 1, e.CellBounds.Top + (e.CellBounds.Height - image.Height) / 2, image.Width, image.Height);
            e.Handled = true;
        }
    }
}
