// Stand-in for DevExpress.XtraGrid (DevExpress WinForms suite): GridControl is a DataGridView; its GridView holds
// GridColumns (FieldName, Caption, VisibleIndex, Width, SortOrder, GroupIndex) and applies them to the DataGridView
// columns; SaveLayoutToStream/RestoreLayoutFromStream write and read that column layout as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Registrator { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Special { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowCell, Column, ColumnButton, GroupPanel, GroupPanelColumn, RowIndicator, EmptyRow }
    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public Point HitPoint { get; internal set; }
        public bool InRow { get { return HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell; } }
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
        public bool InColumn { get { return HitTest == GridHitTest.Column; } }
        public bool InGroupPanel { get { return HitTest == GridHitTest.GroupPanel; } }
        public bool IsValid { get { return HitTest != GridHitTest.None; } }
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>The grid: a DataGridView whose columns come from its MainView.</summary>
    public class GridControl : DataGridView
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;
        BaseView mainView;
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            RowHeadersWidth = 20;
            BackgroundColor = SystemColors.Window;
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            ViewCollection = new ViewRepositoryCollection(this);
        }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public PersistentRepository ExternalRepository { get; set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ViewRepositoryCollection ViewCollection { get; }
        public bool UseEmbeddedNavigator { get; set; }
        public bool ShowOnlyPredefinedDetails { get; set; }
        public string DataMember2 { get; set; }
        public event KeyEventHandler ProcessGridKey;
        public event EventHandler Load;
        protected override void OnCreateControl() { base.OnCreateControl(); Load?.Invoke(this, EventArgs.Empty); }
        /// <summary>The view that shows the data; a GridView is made on first use when none is set.</summary>
        public BaseView MainView
        {
            get
            {
                if (mainView == null) { GridView v = new GridView(); v.GridControl = this; }
                return mainView;
            }
            set
            {
                if (mainView == value) return;
                mainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    if (value.GridControl != this) value.GridControl = this;
                    value.ApplyToGrid();
                }
            }
        }
        internal BaseView MainViewField { get { return mainView; } }
        public BaseView DefaultView { get { return MainView; } }
        public BaseView FocusedView { get { return MainView; } set { MainView = value; } }
        public BaseView KeyboardFocusView { get { return MainView; } }
        public bool IsFocused { get { return ContainsFocus; } }
        public void ForceInitialize() { MainView.ApplyToGrid(); }
        /// <summary>
        /// RefreshDataSource accepts every pending change in the bound DataView's table before
        /// redrawing. Rows then stop counting as added, modified or deleted. DevExpress only
        /// re-reads the data source and leaves row states alone.
        /// </summary>
        public void RefreshDataSource() { if (DataSource is DataView dv) dv.Table.AcceptChanges(); Refresh(); }
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(); MainView.ApplyToGrid(); }
        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            MainView.OnDataSourceChanged();
        }
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            MainView.ApplySort();
        }
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            (mainView as ColumnView)?.OnCurrentCellChanged();
        }
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            (mainView as ColumnView)?.OnGridCellValueChanged(e);
        }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); mainView?.RaiseDoubleClick(e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); mainView?.RaiseClick(e); }
        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); mainView?.RaiseKeyDown(e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); mainView?.RaiseKeyUp(e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); mainView?.RaiseKeyPress(e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); mainView?.RaiseMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); mainView?.RaiseMouseUp(e); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); mainView?.RaiseGotFocus(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); mainView?.RaiseLostFocus(); }
        /// <summary>Keys typed in a cell's editor reach its column's repository item, as F3 lookups expect.</summary>
        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            e.Control.KeyDown -= EditorKeyDown;
            e.Control.KeyDown += EditorKeyDown;
        }
        void EditorKeyDown(object sender, KeyEventArgs e) { (mainView as ColumnView)?.FocusedColumn?.ColumnEdit?.RaiseKeyDown(sender, e); }
        /// <summary>The value typed in a cell passes the view's ValidatingEditor before the cell takes it.</summary>
        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            if (!e.Cancel && IsCurrentCellInEditMode && mainView is ColumnView v && !v.RaiseValidatingEditor(e.FormattedValue)) e.Cancel = true;
        }
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            if (mainView is ColumnView v && !v.RaiseShowingEditor()) e.Cancel = true;
        }
        protected override void OnSorted(EventArgs e)
        {
            base.OnSorted(e);
            (mainView as ColumnView)?.OnGridSorted();
        }
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            (mainView as ColumnView)?.OnGridColumnWidthChanged(e.Column);
        }
        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            (mainView as ColumnView)?.OnGridColumnMoved();
        }
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            (mainView as ColumnView)?.OnGridCellFormatting(e);
        }
        /// <summary>Keys go first to ProcessGridKey handlers; a handled key is not processed by the grid.</summary>
        bool RaiseProcessGridKey(Keys keyData)
        {
            if (ProcessGridKey == null) return false;
            KeyEventArgs e = new KeyEventArgs(keyData);
            ProcessGridKey(this, e);
            return e.Handled || e.SuppressKeyPress;
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (!IsCurrentCellInEditMode && RaiseProcessGridKey(keyData)) return true;
            return base.ProcessDialogKey(keyData);
        }
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (!IsCurrentCellInEditMode && RaiseProcessGridKey(e.KeyData)) return true;
            return base.ProcessDataGridViewKey(e);
        }
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CalcHitInfo(Point pt) { return (MainView as GridView)?.CalcHitInfo(pt); }
    }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        readonly GridControl grid;
        internal ViewRepositoryCollection(GridControl grid) { this.grid = grid; }
        public void AddRange(BaseView[] views) { foreach (BaseView v in views) if (!Contains(v)) Add(v); }
        protected override void InsertItem(int index, BaseView item)
        {
            base.InsertItem(index, item);
            if (item.GridControl != grid) item.GridControl = grid;
        }
    }

    public enum GridMenuType { Column, Group, Summary, Row, User }
}

namespace DevExpress.XtraGrid.Columns
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class OptionsColumn
    {
        internal event EventHandler Changed;
        bool allowEdit = true, readOnly, allowSort = true, allowMove = true, allowSize = true, showInCustomizationForm = true, allowFocus = true, allowGroup = true;
        void Set(ref bool f, bool v) { f = v; Changed?.Invoke(this, EventArgs.Empty); }
        public bool AllowEdit { get { return allowEdit; } set { Set(ref allowEdit, value); } }
        public bool ReadOnly { get { return readOnly; } set { Set(ref readOnly, value); } }
        public bool AllowSort { get { return allowSort; } set { Set(ref allowSort, value); } }
        public bool AllowMove { get { return allowMove; } set { Set(ref allowMove, value); } }
        public bool AllowSize { get { return allowSize; } set { Set(ref allowSize, value); } }
        public bool AllowFocus { get { return allowFocus; } set { Set(ref allowFocus, value); } }
        public bool AllowGroup { get { return allowGroup; } set { Set(ref allowGroup, value); } }
        public bool ShowInCustomizationForm { get { return showInCustomizationForm; } set { Set(ref showInCustomizationForm, value); } }
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool TabStop { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
    }

    public class ColumnFilterInfo
    {
        public ColumnFilterInfo() { FilterString = ""; }
        public ColumnFilterInfo(string filterString) { FilterString = filterString ?? ""; }
        public string FilterString { get; }
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo();
    }

    public class AppearanceObjectEx : AppearanceObject { }

    public class GridColumnAppearances
    {
        public AppearanceObjectEx Header { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx Cell { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx Footer { get; } = new AppearanceObjectEx();
    }

    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum SummaryItemType { None, Sum, Min, Max, Count, Average, Custom }

    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
    }
    public class GridColumnSummaryItem : GridSummaryItem { }

    /// <summary>A grid column: which field it shows, where and how.</summary>
    public class GridColumn : Component
    {
        internal GridColumnCollection collection;
        internal int visibleIndex = -1;
        internal DataGridViewColumn gridColumn;
        string fieldName = "", caption = "", name = "";
        int width = 75, groupIndex = -1;
        ColumnSortOrder sortOrder;
        RepositoryItem columnEdit;
        public GridColumn()
        {
            OptionsColumn.Changed += (s, e) => Changed();
            AppearanceCell.Changed += (s, e) => Changed();
            AppearanceHeader.Changed += (s, e) => Changed();
            DisplayFormat.Changed += (s, e) => Changed();
        }
        public ColumnView View { get { return collection?.View; } }
        void Changed() { View?.ApplyToGrid(); }
        public string Name { get { return name; } set { name = value ?? ""; } }
        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; Changed(); } }
        /// <summary>A shown column takes a new caption into its header alone (the timesheet renames its day columns once per day of its batch).</summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; if (gridColumn?.DataGridView != null) gridColumn.HeaderText = GetTextCaption(); else Changed(); }
        }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public bool ReadOnly { get { return OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit; } }
        public int Width { get { return width; } set { width = value; Changed(); } }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public int AbsoluteIndex { get { return collection == null ? -1 : collection.IndexOf(this); } set { collection?.Move(this, value); } }
        public int ColumnHandle { get { return AbsoluteIndex; } }
        public Type ColumnType { get; internal set; } = typeof(object);
        public UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObjectEx AppearanceCell { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx AppearanceHeader { get; } = new AppearanceObjectEx();
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public ColumnFilterInfo FilterInfo { get; set; } = ColumnFilterInfo.Empty;
        public DevExpress.XtraGrid.Columns.FixedStyle Fixed { get; set; }
        public RepositoryItem ColumnEdit { get { return columnEdit; } set { columnEdit = value; Changed(); } }
        /// <summary>
        /// RealColumnEdit gives null for a column with no ColumnEdit in this stub. DevExpress gives
        /// the default editor the grid would create for that column.
        /// </summary>
        public RepositoryItem RealColumnEdit { get { return columnEdit; } }
        /// <summary>
        /// In this stub the getter gives 0 for every sorted column, not the column's position among
        /// the sorted columns as in DevExpress. The setter also ignores non-negative values, so
        /// only a negative value has any effect: it clears the sort.
        /// </summary>
        public int SortIndex { get { return sortOrder == ColumnSortOrder.None ? -1 : 0; } set { if (value < 0) SortOrder = ColumnSortOrder.None; } }
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; View?.ApplySort(this); }
        }
        /// <summary>Grouping level, or -1; a grouped column leaves the visible columns.</summary>
        public int GroupIndex
        {
            get { return groupIndex; }
            set
            {
                if (value >= 0) { if (visibleIndex >= 0) VisibleIndex = -1; collection?.InsertGroup(this, value); }
                else { groupIndex = -1; collection?.RenumberGroups(); }
                Changed();
            }
        }
        internal int RawGroupIndex { get { return groupIndex; } set { groupIndex = value; } }
        /// <summary>Position among the visible columns; -1 hides the column, other columns move up or down.</summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                if (collection == null) { visibleIndex = value; return; }
                collection.SetVisibleIndex(this, value);
            }
        }
        public bool Visible { get { return visibleIndex >= 0; } set { if (value != Visible) VisibleIndex = value ? (collection?.VisibleCount ?? 0) : -1; } }
        public void BestFit()
        {
            if (gridColumn != null && gridColumn.DataGridView != null) { gridColumn.DataGridView.AutoResizeColumn(gridColumn.Index, DataGridViewAutoSizeColumnMode.AllCells); width = gridColumn.Width; }
        }
        /// <summary>Removes this column's filter.</summary>
        public void ClearFilter()
        {
            FilterInfo = ColumnFilterInfo.Empty;
            View?.ApplyFilter();
        }
        internal void SetSortOrderField(ColumnSortOrder order) { sortOrder = order; }
        internal void SetWidthField(int w) { width = w; }
        public override string ToString() { return caption != "" ? caption : fieldName; }
        public string GetTextCaption() { return caption != "" ? caption : fieldName; }
    }

    public enum FixedStyle { None, Left, Right }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        /// <summary>
        /// This collection is not tied to a view. Clear or Remove leave each column's SortOrder as
        /// it was. In DevExpress, removing an entry from SortInfo also unsorts that column.
        /// </summary>
        public void AddRange(GridColumnSortInfo[] infos) { foreach (GridColumnSortInfo i in infos) { Add(i); i.Column.SortOrder = i.SortOrder; } }
        public void ClearAndAddRange(GridColumnSortInfo[] infos) { Clear(); foreach (GridColumnSortInfo i in infos) { Add(i); i.Column.SortOrder = i.SortOrder; } }
        /// <summary>
        /// groupCount is ignored, so no entry becomes a grouped column. DevExpress groups by the
        /// first groupCount entries.
        /// </summary>
        public void ClearAndAddRange(GridColumnSortInfo[] infos, int groupCount) { ClearAndAddRange(infos); }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        internal GridColumnCollection(ColumnView view) { View = view; }
        public ColumnView View { get; }
        public GridColumn this[string fieldName]
        {
            get { foreach (GridColumn c in this) if (c.FieldName == fieldName) return c; return null; }
        }
        public GridColumn ColumnByFieldName(string fieldName) { return this[fieldName]; }
        public GridColumn ColumnByName(string name) { foreach (GridColumn c in this) if (c.Name == name) return c; return null; }
        public void AddRange(GridColumn[] columns) { foreach (GridColumn c in columns) Add(c); }
        public GridColumn AddField(string fieldName) { GridColumn c = new GridColumn { FieldName = fieldName, Caption = fieldName }; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { GridColumn c = AddField(fieldName); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { GridColumn c = AddVisible(fieldName); c.Caption = caption; return c; }
        internal int VisibleCount { get { return this.Count(c => c.visibleIndex >= 0); } }
        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.collection = this;
            int wanted = item.visibleIndex;
            item.visibleIndex = -1;
            if (wanted >= 0) SetVisibleIndex(item, wanted);
            else View?.ApplyToGrid();
        }
        protected override void RemoveItem(int index)
        {
            GridColumn c = this[index];
            base.RemoveItem(index);
            c.collection = null;
            Renumber(null, -1);
            View?.ApplyToGrid();
        }
        protected override void ClearItems()
        {
            foreach (GridColumn c in this) c.collection = null;
            base.ClearItems();
            View?.ApplyToGrid();
        }
        internal void SetVisibleIndex(GridColumn col, int index) { Renumber(col, index); View?.ApplyToGrid(); }
        /// <summary>Puts col at index among all the columns, keeping its place among the visible ones.</summary>
        internal void Move(GridColumn col, int index) { Items.Remove(col); Items.Insert(Math.Max(0, Math.Min(index, Items.Count)), col); View?.ApplyToGrid(); }
        /// <summary>Puts col at index among the visible columns (or hides it) and numbers the rest 0, 1, 2…</summary>
        void Renumber(GridColumn col, int index)
        {
            List<GridColumn> visible = this.Where(c => c.visibleIndex >= 0 && c != col).OrderBy(c => c.visibleIndex).ToList();
            if (col != null && index >= 0) visible.Insert(Math.Min(index, visible.Count), col);
            if (col != null && index < 0) col.visibleIndex = -1;
            for (int i = 0; i < visible.Count; i++) visible[i].visibleIndex = i;
        }
        internal void InsertGroup(GridColumn col, int index)
        {
            List<GridColumn> grouped = this.Where(c => c.RawGroupIndex >= 0 && c != col).OrderBy(c => c.RawGroupIndex).ToList();
            grouped.Insert(Math.Min(index, grouped.Count), col);
            for (int i = 0; i < grouped.Count; i++) grouped[i].RawGroupIndex = i;
        }
        internal void RenumberGroups()
        {
            List<GridColumn> grouped = this.Where(c => c.RawGroupIndex >= 0).OrderBy(c => c.RawGroupIndex).ToList();
            for (int i = 0; i < grouped.Count; i++) grouped[i].RawGroupIndex = i;
        }
    }
}
