// Stand-in for DevExpress.XtraGrid.Views.Base / .Grid (DevExpress WinForms suite): the views describe the columns,
// options and appearances of a GridControl (a DataGridView) and read and write rows through row handles
// (DataGridView row indexes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedCell, ShowForFocusedRow, ShowOnlyInEditor }

    /// <summary>Options whose change makes the view re-apply itself to the grid.</summary>
    public class ViewOptionsBase
    {
        internal Action changed;
        protected void Set<T>(ref T field, T value) { field = value; changed?.Invoke(); }
    }

    public class ColumnViewOptionsBehavior : ViewOptionsBase
    {
        bool editable = true, readOnly;
        public bool Editable { get { return editable; } set { Set(ref editable, value); } }
        public bool ReadOnly { get { return readOnly; } set { Set(ref readOnly, value); } }
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public bool FocusLeaveOnTab { get; set; }
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AllowAddRows { get; set; }
        public bool AllowDeleteRows { get; set; }
        public bool CopyToClipboardWithColumnHeaders { get; set; } = true;
        public bool AutoExpandAllGroups { get; set; }
        public bool AllowFixedGroups { get; set; }
        public bool SmartVertScrollBar { get; set; } = true;
        public bool CacheValuesOnRowUpdating { get; set; }
    }

    public class ColumnViewOptionsView : ViewOptionsBase
    {
        ShowFilterPanelMode showFilterPanelMode;
        public ShowFilterPanelMode ShowFilterPanelMode { get { return showFilterPanelMode; } set { Set(ref showFilterPanelMode, value); } }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool ShowViewCaption { get; set; }
        public bool AnimationType { get; set; }
    }

    public class ColumnViewOptionsSelection : ViewOptionsBase
    {
        bool multiSelect, enableAppearanceFocusedCell = true, enableAppearanceFocusedRow = true;
        public bool MultiSelect { get { return multiSelect; } set { Set(ref multiSelect, value); } }
        public bool EnableAppearanceFocusedCell { get { return enableAppearanceFocusedCell; } set { Set(ref enableAppearanceFocusedCell, value); } }
        public bool EnableAppearanceFocusedRow { get { return enableAppearanceFocusedRow; } set { Set(ref enableAppearanceFocusedRow, value); } }
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool InvertSelection { get; set; }
    }

    public class ColumnViewOptionsFilter : ViewOptionsBase
    {
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowMultiSelectInCheckedFilterPopup { get; set; } = true;
    }

    public class OptionsLayoutGrid
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
    }

    public class BaseViewAppearanceCollection
    {
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn) { PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class ColumnEventArgs : EventArgs
    {
        public ColumnEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
    }
    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance) { Graphics = graphics; Bounds = bounds; Appearance = appearance; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
            : base(graphics, bounds, appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex) { Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    public class ColumnView_Marker { }

    /// <summary>Base of the views: the owning grid, layout save/restore and view-level events.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;
        protected int lockUpdate;
        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value != null)
                {
                    if (!value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
                    if (value.ViewCollection.Count == 1 || value.MainViewOrNull() == null) value.MainView = this;
                }
            }
        }
        public string Name { get; set; } = "";
        public string ViewCaption { get; set; } = "";
        public object Tag { get; set; }
        public bool IsFocusedView { get { return gridControl != null && gridControl.ContainsFocus; } }
        /// <summary>
        /// Here this is true inside any BeginUpdate, BeginDataUpdate or BeginInit, whereas
        /// DevExpress's IsLoading is true only while the view is being initialized.
        /// </summary>
        public bool IsLoading { get { return lockUpdate > 0; } }
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public virtual void ShowEditor() { }
        public BorderStyles BorderStyle { get; set; }
        public event EventHandler Layout;
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler DataSourceChanged;
        internal void RaiseDoubleClick(EventArgs e) { DoubleClick?.Invoke(this, e); }
        internal void RaiseClick(EventArgs e) { Click?.Invoke(this, e); }
        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseKeyUp(KeyEventArgs e) { KeyUp?.Invoke(this, e); }
        internal void RaiseKeyPress(KeyPressEventArgs e) { KeyPress?.Invoke(this, e); }
        internal void RaiseMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }
        internal void RaiseMouseUp(MouseEventArgs e) { MouseUp?.Invoke(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        internal void RaiseGotFocus() { GotFocus?.Invoke(this, EventArgs.Empty); }
        internal void RaiseLostFocus() { LostFocus?.Invoke(this, EventArgs.Empty); }
        protected void RaiseLayout() { Layout?.Invoke(this, EventArgs.Empty); }
        internal virtual void OnDataSourceChanged() { DataSourceChanged?.Invoke(this, EventArgs.Empty); ApplyToGrid(); }
        internal abstract void ApplyToGrid();
        internal virtual void ApplySort() { }
        /// <summary>Re-applies the view to the grid after its settings changed.</summary>
        public virtual void LayoutChanged() { ApplyToGrid(); RaiseLayout(); }
        /// <summary>
        /// Only repaints the grid in this stub; DevExpress's RefreshData re-reads the data source.
        /// </summary>
        public virtual void RefreshData() { gridControl?.Refresh(); }
        public void Invalidate() { gridControl?.Invalidate(); }
        public void BeginUpdate() { lockUpdate++; }
        public void EndUpdate() { if (--lockUpdate <= 0) { lockUpdate = 0; ApplyToGrid(); } }
        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }
        public void BeginDataUpdate() { BeginUpdate(); }
        public void EndDataUpdate() { EndUpdate(); }
        public void Focus() { gridControl?.Focus(); }
        protected abstract XElement SaveLayout();
        protected abstract void RestoreLayout(XElement layout);
        public void SaveLayoutToStream(Stream stream)
        {
            XDocument doc = new XDocument(SaveLayout());
            // The writer is not disposed, so the caller's stream stays open.
            System.Xml.XmlWriter w = System.Xml.XmlWriter.Create(stream, new System.Xml.XmlWriterSettings { Indent = true, CloseOutput = false, Encoding = new System.Text.UTF8Encoding(false) });
            doc.Save(w);
            w.Flush();
        }
        public void RestoreLayoutFromStream(Stream stream) { RestoreLayout(XDocument.Load(stream).Root); }
        public void SaveLayoutToXml(string xmlFile) { using (FileStream f = File.Create(xmlFile)) SaveLayoutToStream(f); }
        public void RestoreLayoutFromXml(string xmlFile) { using (FileStream f = File.OpenRead(xmlFile)) RestoreLayoutFromStream(f); }
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, which writes the layout under the given
        /// registry path; RestoreLayoutFromRegistry below likewise reads nothing.
        /// </summary>
        public void SaveLayoutToRegistry(string path) { }
        public void RestoreLayoutFromRegistry(string path) { }
    }

    /// <summary>A view of rows and columns: columns, focused row, cell values, sorting and filtering.</summary>
    public abstract class ColumnView : BaseView
    {
        protected bool syncing;
        int prevFocusedRow = GridControl.InvalidRowHandle;
        GridColumn prevFocusedColumn;
        string activeFilterString = "";
        object populatedFrom;
        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            Action apply = ApplyToGrid;
            OptionsBehavior.changed = apply; OptionsSelection.changed = apply; OptionsFilter.changed = apply;
        }
        public GridColumnCollection Columns { get; }
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event ValidateRowEventHandler ValidateRow;
        public event InitNewRowEventHandler InitNewRow;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler EndSorting;
        public event EventHandler StartSorting;
        public event EventHandler RowCountChanged;
        public event EventHandler SelectionChanged;
        public event ColumnEventHandler ColumnWidthChanged;
        public event EventHandler ColumnPositionChanged;
        protected DataGridView Grid { get { return GridControl != null && GridControl.MainViewOrNull() == this ? GridControl : null; } }
        public bool IsEditing { get { return Grid != null && Grid.IsCurrentCellInEditMode; } }
        public int RowCount { get { return Grid == null ? 0 : Grid.Rows.Count - (Grid.AllowUserToAddRows ? 1 : 0); } }
        public int DataRowCount { get { return RowCount; } }
        public int SelectedRowsCount { get { return Grid == null ? 0 : Grid.SelectedRows.Count; } }
        public List<GridColumn> VisibleColumns { get { return Columns.Where(c => c.visibleIndex >= 0).OrderBy(c => c.visibleIndex).ToList(); } }
        public GridColumn GetVisibleColumn(int visibleIndex) { List<GridColumn> v = VisibleColumns; return visibleIndex >= 0 && visibleIndex < v.Count ? v[visibleIndex] : null; }
        public bool IsValidRowHandle(int rowHandle) { return rowHandle >= 0 && rowHandle < RowCount; }
        public bool IsNewItemRow(int rowHandle) { return rowHandle == GridControl.NewItemRowHandle; }
        public bool IsDataRow(int rowHandle) { return IsValidRowHandle(rowHandle); }
        /// <summary>
        /// Always false because this stub has no grouping; in DevExpress, group rows have negative
        /// handles and this returns true for them.
        /// </summary>
        public bool IsGroupRow(int rowHandle) { return false; }
        public bool IsFirstRow { get { return FocusedRowHandle == 0; } }
        public bool IsLastRow { get { return FocusedRowHandle == RowCount - 1; } }
        /// <summary>
        /// Returns the index unchanged when it is in range, unlike DevExpress, where the handle
        /// follows the view's sort and filter order.
        /// </summary>
        public int GetRowHandle(int dataSourceIndex) { return IsValidRowHandle(dataSourceIndex) ? dataSourceIndex : GridControl.InvalidRowHandle; }
        public int GetDataSourceRowIndex(int rowHandle)
        {
            object item = GetRow(rowHandle);
            if (item is DataRowView drv) return drv.Row.Table.Rows.IndexOf(drv.Row);
            return rowHandle;
        }
        public int GetVisibleIndex(int rowHandle) { return rowHandle; }
        public int GetVisibleRowHandle(int rowVisibleIndex) { return rowVisibleIndex; }
        /// <summary>The focused row, or InvalidRowHandle when there is none.</summary>
        public int FocusedRowHandle
        {
            get
            {
                if (Grid == null || Grid.CurrentCell == null) return RowCount > 0 && Grid != null && Grid.CurrentRow != null ? Grid.CurrentRow.Index : GridControl.InvalidRowHandle;
                return Grid.CurrentCell.RowIndex;
            }
            set
            {
                if (Grid == null || !IsValidRowHandle(value)) return;
                DataGridViewColumn col = Grid.CurrentCell != null ? Grid.Columns[Grid.CurrentCell.ColumnIndex] : Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (col == null || !col.Visible) col = Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (col != null) Grid.CurrentCell = Grid.Rows[value].Cells[col.Index];
                Grid.Rows[value].Selected = true;
            }
        }
        public GridColumn FocusedColumn
        {
            get { return Grid?.CurrentCell == null ? null : ColumnOf(Grid.Columns[Grid.CurrentCell.ColumnIndex]); }
            set
            {
                if (Grid == null || value?.gridColumn == null || !value.gridColumn.Visible) return;
                int row = Grid.CurrentCell != null ? Grid.CurrentCell.RowIndex : (RowCount > 0 ? 0 : -1);
                if (row >= 0) Grid.CurrentCell = Grid.Rows[row].Cells[value.gridColumn.Index];
            }
        }
        public object FocusedValue { get { return FocusedColumn == null ? null : GetRowCellValue(FocusedRowHandle, FocusedColumn); } }
        public object EditingValue { get { return Grid?.CurrentCell?.EditedFormattedValue; } set { if (Grid?.CurrentCell != null) Grid.CurrentCell.Value = value; } }
        internal GridColumn ColumnOf(DataGridViewColumn c) { return Columns.FirstOrDefault(g => g.gridColumn == c); }
        /// <summary>The data item behind a row: a DataRowView for tables, else the list object.</summary>
        public object GetRow(int rowHandle)
        {
            if (Grid == null || !IsValidRowHandle(rowHandle)) return null;
            return Grid.Rows[rowHandle].DataBoundItem;
        }
        public DataRow GetDataRow(int rowHandle) { return (GetRow(rowHandle) as DataRowView)?.Row; }
        public DataRow GetFocusedDataRow() { return GetDataRow(FocusedRowHandle); }
        public object GetFocusedRow() { return GetRow(FocusedRowHandle); }
        public object GetRowCellValue(int rowHandle, GridColumn column) { return column == null ? null : GetRowCellValue(rowHandle, column.FieldName); }
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object item = GetRow(rowHandle);
            if (item is DataRowView drv) return drv.Row.Table.Columns.Contains(fieldName) ? drv[fieldName] : null;
            if (item != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(item).Find(fieldName, true);
                if (pd != null) return pd.GetValue(item);
            }
            GridColumn c = Columns[fieldName];
            if (Grid != null && IsValidRowHandle(rowHandle) && c?.gridColumn != null) return Grid.Rows[rowHandle].Cells[c.gridColumn.Index].Value;
            return null;
        }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object v = GetRowCellValue(rowHandle, column);
            return column == null ? "" : column.DisplayFormat.GetDisplayText(v);
        }
        public string GetRowCellDisplayText(int rowHandle, string fieldName) { return GetRowCellDisplayText(rowHandle, Columns[fieldName]); }
        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(FocusedRowHandle, fieldName); }
        public object GetFocusedRowCellValue(GridColumn column) { return GetRowCellValue(FocusedRowHandle, column); }
        public string GetFocusedRowCellDisplayText(string fieldName) { return GetRowCellDisplayText(FocusedRowHandle, fieldName); }
        public string GetFocusedRowCellDisplayText(GridColumn column) { return GetRowCellDisplayText(FocusedRowHandle, column); }
        public string GetFocusedDisplayText() { return GetRowCellDisplayText(FocusedRowHandle, FocusedColumn); }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) { if (column != null) SetRowCellValue(rowHandle, column.FieldName, value); }
        /// <summary>Writes the value into the data item and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            object item = GetRow(rowHandle);
            GridColumn c = Columns[fieldName];
            if (item is DataRowView drv)
            {
                if (!drv.Row.Table.Columns.Contains(fieldName)) return;
                drv[fieldName] = value ?? DBNull.Value;
            }
            else if (item != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(item).Find(fieldName, true);
                if (pd == null || pd.IsReadOnly) return;
                pd.SetValue(item, value);
            }
            else if (Grid != null && IsValidRowHandle(rowHandle) && c?.gridColumn != null) Grid.Rows[rowHandle].Cells[c.gridColumn.Index].Value = value;
            else return;
            // The cell's open editor shows the new value, so ending the edit keeps it.
            if (Grid != null && Grid.IsCurrentCellInEditMode && Grid.EditingControl != null && c?.gridColumn != null
                && Grid.CurrentCell.RowIndex == rowHandle && Grid.CurrentCell.ColumnIndex == c.gridColumn.Index)
                Grid.EditingControl.Text = Convert.ToString(value);
            Grid?.InvalidateRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, c, value));
        }
        public void SetFocusedRowCellValue(string fieldName, object value) { SetRowCellValue(FocusedRowHandle, fieldName, value); }
        public void SetFocusedRowCellValue(GridColumn column, object value) { SetRowCellValue(FocusedRowHandle, column, value); }
        public void SetFocusedValue(object value) { SetRowCellValue(FocusedRowHandle, FocusedColumn, value); }
        public int[] GetSelectedRows() { return Grid == null ? new int[0] : Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray(); }
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) Grid.Rows[rowHandle].Selected = true; }
        public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) Grid.Rows[rowHandle].Selected = false; }
        public void SelectAll() { Grid?.SelectAll(); }
        public void ClearSelection() { Grid?.ClearSelection(); }
        public bool IsRowSelected(int rowHandle) { return IsValidRowHandle(rowHandle) && Grid.Rows[rowHandle].Selected; }
        public void MoveFirst() { FocusedRowHandle = 0; }
        public void MoveLast() { FocusedRowHandle = RowCount - 1; }
        public void MoveNext() { FocusedRowHandle = FocusedRowHandle + 1; }
        public void MovePrev() { FocusedRowHandle = FocusedRowHandle - 1; }
        public void MoveBy(int delta) { FocusedRowHandle = FocusedRowHandle + delta; }
        public override void ShowEditor() { Grid?.BeginEdit(true); }
        public void CloseEditor() { Grid?.EndEdit(); }
        public void HideEditor() { Grid?.CancelEdit(); }
        public bool PostEditor() { return Grid == null || Grid.EndEdit(); }
        /// <summary>
        /// ValidateRow is never raised here and the result is always true, unlike DevExpress, which
        /// returns false when row validation fails.
        /// </summary>
        public bool UpdateCurrentRow() { if (Grid == null) return true; Grid.EndEdit(); if (GetRow(FocusedRowHandle) is DataRowView drv) drv.EndEdit(); return true; }
        public void CancelUpdateCurrentRow() { if (GetRow(FocusedRowHandle) is DataRowView drv) drv.CancelEdit(); }
        public void AddNewRow()
        {
            IBindingList list = Grid == null ? null : ListBindingHelper.GetList(Grid.DataSource, Grid.DataMember) as IBindingList;
            if (list == null || !list.AllowNew) return;
            list.AddNew();
            int handle = RowCount - 1;
            InitNewRow?.Invoke(this, new InitNewRowEventArgs(handle));
            FocusedRowHandle = handle;
        }
        /// <summary>
        /// An item of a bound list that is not a DataTable row is left in place here, whereas
        /// DevExpress removes it from the data source.
        /// </summary>
        public void DeleteRow(int rowHandle) { if (GetRow(rowHandle) is DataRowView drv) drv.Delete(); else if (IsValidRowHandle(rowHandle) && !Grid.Rows[rowHandle].IsNewRow && Grid.DataSource == null) Grid.Rows.RemoveAt(rowHandle); }
        public void DeleteSelectedRows() { foreach (int r in Enumerable.Reverse(GetSelectedRows())) DeleteRow(r); }
        public void ClearSorting() { foreach (GridColumn c in Columns) c.SortOrder = ColumnSortOrder.None; }
        public void ClearColumnsFilter() { foreach (GridColumn c in Columns) c.FilterInfo = ColumnFilterInfo.Empty; ActiveFilterString = ""; }
        /// <summary>
        /// The string is used only as a DataView RowFilter clause in ApplyFilter, so other sources
        /// are not filtered and bad syntax is dropped without notice; DevExpress reads it as
        /// criteria language and filters any data source.
        /// </summary>
        public string ActiveFilterString { get { return activeFilterString; } set { activeFilterString = value ?? ""; ApplyFilter(); } }
        public bool ActiveFilterEnabled { get; set; } = true;
        public void PopulateColumns()
        {
            Columns.Clear();
            if (Grid == null || Grid.DataSource == null) return;
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(Grid.DataSource, Grid.DataMember, null);
            foreach (PropertyDescriptor pd in props)
            {
                GridColumn c = new GridColumn { FieldName = pd.Name, Caption = pd.DisplayName, Name = "col" + pd.Name };
                c.ColumnType = pd.PropertyType;
                c.visibleIndex = Columns.Count;
                Columns.Add(c);
            }
        }
        public void BestFitColumns()
        {
            if (Grid == null) return;
            foreach (GridColumn c in VisibleColumns) c.BestFit();
        }
        public virtual bool CanShowFilterButton(GridColumn column) { return column != null && column.OptionsFilter.AllowFilter; }
        internal override void OnDataSourceChanged()
        {
            if (Grid != null && Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && Grid.DataSource != null && populatedFrom != Grid.DataSource)
            {
                populatedFrom = Grid.DataSource;
                BeginUpdate(); PopulateColumns(); lockUpdate--;
            }
            base.OnDataSourceChanged();
            ApplyFilter();
            ApplySort();
            RowCountChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>Applies the column and view filters to a DataView source as its RowFilter.</summary>
        internal void ApplyFilter()
        {
            if (Grid == null) return;
            DataView dv = ListBindingHelper.GetList(Grid.DataSource, Grid.DataMember) as DataView;
            List<string> parts = Columns.Where(c => c.FilterInfo.FilterString != "").Select(c => "(" + c.FilterInfo.FilterString + ")").ToList();
            if (ActiveFilterEnabled && activeFilterString != "") parts.Add("(" + activeFilterString + ")");
            if (dv != null)
            {
                try { dv.RowFilter = string.Join(" AND ", parts); } catch (EvaluateException) { } catch (SyntaxErrorException) { }
            }
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }
        internal override void ApplySort()
        {
            GridColumn c = Columns.FirstOrDefault(x => x.SortOrder != ColumnSortOrder.None);
            if (c != null) ApplySort(c);
        }
        /// <summary>Sorts the grid by the column (one sort column at a time, as the DataGridView does).</summary>
        internal void ApplySort(GridColumn col)
        {
            if (Grid == null || lockUpdate > 0 || syncing) return;
            syncing = true;
            try
            {
                StartSorting?.Invoke(this, EventArgs.Empty);
                if (col.SortOrder == ColumnSortOrder.None)
                {
                    if (Grid.SortedColumn == col.gridColumn && ListBindingHelper.GetList(Grid.DataSource, Grid.DataMember) is IBindingList bl && bl.SupportsSorting) bl.RemoveSort();
                }
                else if (col.gridColumn != null && Grid.DataSource != null && Grid.Rows.Count > 0)
                {
                    foreach (GridColumn other in Columns) if (other != col && other.SortOrder != ColumnSortOrder.None) other.SortOrderRaw(ColumnSortOrder.None);
                    Grid.Sort(col.gridColumn, col.SortOrder == ColumnSortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
                }
                EndSorting?.Invoke(this, EventArgs.Empty);
            }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
        }
        internal void OnGridSorted()
        {
            if (syncing || Grid == null) return;
            foreach (GridColumn c in Columns)
                c.SortOrderRaw(c.gridColumn == Grid.SortedColumn ? (Grid.SortOrder == SortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending) : ColumnSortOrder.None);
            EndSorting?.Invoke(this, EventArgs.Empty);
        }
        internal void OnGridColumnWidthChanged(DataGridViewColumn col)
        {
            if (syncing) return;
            GridColumn c = ColumnOf(col);
            if (c == null) return;
            c.WidthRaw(col.Width);
            ColumnWidthChanged?.Invoke(this, new ColumnEventArgs(c));
            RaiseLayout();
        }
        internal void OnGridColumnMoved()
        {
            if (syncing || Grid == null) return;
            List<GridColumn> order = Columns.Where(c => c.gridColumn != null && c.gridColumn.Visible).OrderBy(c => c.gridColumn.DisplayIndex).ToList();
            for (int i = 0; i < order.Count; i++) order[i].visibleIndex = i;
            ColumnPositionChanged?.Invoke(this, EventArgs.Empty);
            RaiseLayout();
        }
        internal void OnCurrentCellChanged()
        {
            if (Grid == null) return;
            int now = FocusedRowHandle;
            if (now != prevFocusedRow)
            {
                int prev = prevFocusedRow;
                prevFocusedRow = now;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now));
            }
            GridColumn col = FocusedColumn;
            if (col != prevFocusedColumn)
            {
                GridColumn prev = prevFocusedColumn;
                prevFocusedColumn = col;
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, col));
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        internal void OnGridCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn c = ColumnOf(Grid.Columns[e.ColumnIndex]);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, c, Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
        }
        /// <summary>Raises ValidatingEditor for the editor's value; a value the handler changes goes back into the editor.</summary>
        internal bool RaiseValidatingEditor(object value)
        {
            BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, e);
            if (!Equals(e.Value, value) && Grid?.EditingControl is TextBox box) box.Text = Convert.ToString(e.Value);
            return e.Valid;
        }
        internal bool RaiseShowingEditor() { CancelEventArgs e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e); if (!e.Cancel) ShownEditor?.Invoke(this, EventArgs.Empty); return !e.Cancel; }
        internal virtual void OnGridCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn c = ColumnOf(Grid.Columns[e.ColumnIndex]);
            if (c == null) return;
            if (c.DisplayFormat.FormatString != "" && e.Value != null && !(e.Value is DBNull))
            { e.Value = c.DisplayFormat.GetDisplayText(e.Value); e.FormattingApplied = true; }
            else if (c.ColumnEdit != null && !(c.ColumnEdit is RepositoryItemCheckEdit) && e.Value != null && !(e.Value is DBNull))
            { e.Value = c.ColumnEdit.GetDisplayText(e.Value); e.FormattingApplied = true; }
            if (CustomColumnDisplayText != null)
            {
                CustomColumnDisplayTextEventArgs a = new CustomColumnDisplayTextEventArgs(c, GetRowCellValue(e.RowIndex, c), Convert.ToString(e.Value), e.RowIndex);
                CustomColumnDisplayText(this, a);
                e.Value = a.DisplayText; e.FormattingApplied = true;
            }
            c.AppearanceCell.ApplyTo(e.CellStyle);
        }
        protected override XElement SaveLayout()
        {
            // Only options, the column name, caption, visible index, width, sort order and group
            // index, and the filter string are written, far less than a DevExpress layout holds.
            XElement root = new XElement("XtraSerializer", new XAttribute("version", "1.0"), new XAttribute("application", "View"));
            root.Add(SaveOptions());
            foreach (GridColumn c in Columns)
                root.Add(new XElement("Column",
                    new XAttribute("Name", c.Name), new XAttribute("FieldName", c.FieldName), new XAttribute("Caption", c.Caption),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width),
                    new XAttribute("SortOrder", c.SortOrder), new XAttribute("GroupIndex", c.GroupIndex)));
            root.Add(new XElement("ActiveFilterString", activeFilterString));
            return root;
        }
        protected virtual XElement SaveOptions() { return new XElement("Options"); }
        protected virtual void RestoreOptions(XElement options) { }
        /// <summary>Reads a saved layout: columns are matched by Name, or by FieldName when unnamed; unknown ones are skipped.</summary>
        protected override void RestoreLayout(XElement layout)
        {
            BeginUpdate();
            try
            {
                XElement options = layout.Element("Options");
                if (options != null) RestoreOptions(options);
                List<Tuple<GridColumn, int>> visible = new List<Tuple<GridColumn, int>>();
                foreach (XElement x in layout.Elements("Column"))
                {
                    string name = (string)x.Attribute("Name") ?? "";
                    GridColumn c = (name != "" ? Columns.ColumnByName(name) : null) ?? Columns[(string)x.Attribute("FieldName") ?? ""];
                    if (c == null) continue;
                    c.Caption = (string)x.Attribute("Caption") ?? c.Caption;
                    c.WidthRaw((int?)x.Attribute("Width") ?? c.Width);
                    c.SortOrderRaw((ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)x.Attribute("SortOrder") ?? "None"));
                    c.RawGroupIndex = (int?)x.Attribute("GroupIndex") ?? -1;
                    visible.Add(Tuple.Create(c, (int?)x.Attribute("VisibleIndex") ?? -1));
                }
                foreach (Tuple<GridColumn, int> t in visible) t.Item1.visibleIndex = -1;
                foreach (Tuple<GridColumn, int> t in visible.Where(t => t.Item2 >= 0).OrderBy(t => t.Item2)) t.Item1.visibleIndex = Columns.VisibleCount;
                activeFilterString = (string)layout.Element("ActiveFilterString") ?? "";
            }
            finally { EndUpdate(); }
            ApplyFilter();
            ApplySort();
            RaiseLayout();
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public static class GridColumnInternals
    {
        internal static void SortOrderRaw(this GridColumn c, ColumnSortOrder order) { c.SetSortOrderField(order); }
        internal static void WidthRaw(this GridColumn c, int width) { c.SetWidthField(width); }
    }
}

namespace DevExpress.XtraGrid
{
    public static class GridControlInternals
    {
        internal static DevExpress.XtraGrid.Views.Base.BaseView MainViewOrNull(this GridControl g) { return g.MainViewField; }
    }
}
