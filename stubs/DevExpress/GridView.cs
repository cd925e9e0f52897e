// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms suite): the table view; its options and
// appearances are applied to the DataGridView of its GridControl.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Imitates the DevExpress GridView and its option and appearance classes on a WinForms
    /// DataGridView. Changes to the view, customization, behavior and selection options, and to a
    /// few appearances, call ApplyToGrid, which rebuilds the DataGridView's settings and columns
    /// from the GridColumns.
    /// </summary>
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridGroupPanelMenu_Marker { }

    public class GridOptionsView : ColumnViewOptionsView
    {
        bool showGroupPanel = true, showHorzLines = true, showVertLines = true, columnAutoWidth = true, showIndicator = true, showColumnHeaders = true, enableAppearanceEvenRow, enableAppearanceOddRow, showFooter;
        NewItemRowPosition newItemRowPosition;
        DefaultBoolean showHorizontalLines = DefaultBoolean.Default, showVerticalLines = DefaultBoolean.Default;
        /// <summary>
        /// ShowGroupPanel, ShowFooter, ShowAutoFilterRow and ShowPreview only store a value in this
        /// stub. No group panel, footer, filter row or preview is drawn, unlike DevExpress.
        /// </summary>
        public bool ShowGroupPanel { get { return showGroupPanel; } set { Set(ref showGroupPanel, value); } }
        public bool ShowHorzLines { get { return showHorzLines; } set { Set(ref showHorzLines, value); } }
        public bool ShowVertLines { get { return showVertLines; } set { Set(ref showVertLines, value); } }
        public DefaultBoolean ShowHorizontalLines { get { return showHorizontalLines; } set { Set(ref showHorizontalLines, value); if (value != DefaultBoolean.Default) ShowHorzLines = value == DefaultBoolean.True; } }
        public DefaultBoolean ShowVerticalLines { get { return showVerticalLines; } set { Set(ref showVerticalLines, value); if (value != DefaultBoolean.Default) ShowVertLines = value == DefaultBoolean.True; } }
        public bool ColumnAutoWidth { get { return columnAutoWidth; } set { Set(ref columnAutoWidth, value); } }
        public bool ShowIndicator { get { return showIndicator; } set { Set(ref showIndicator, value); } }
        public bool ShowColumnHeaders { get { return showColumnHeaders; } set { Set(ref showColumnHeaders, value); } }
        public bool EnableAppearanceEvenRow { get { return enableAppearanceEvenRow; } set { Set(ref enableAppearanceEvenRow, value); } }
        public bool EnableAppearanceOddRow { get { return enableAppearanceOddRow; } set { Set(ref enableAppearanceOddRow, value); } }
        /// <summary>
        /// Top and Bottom act alike here, because ApplyToGrid only turns on the DataGridView's new
        /// row, which is always last. In DevExpress, Top puts the new item row above the data.
        /// </summary>
        public NewItemRowPosition NewItemRowPosition { get { return newItemRowPosition; } set { Set(ref newItemRowPosition, value); } }
        public bool ShowFooter { get { return showFooter; } set { Set(ref showFooter, value); } }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowPreview { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool AllowCellMerge { get; set; }
        public bool ShowChildrenInGroupPanel { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowFilterPanel { get { return ShowFilterPanelMode != ShowFilterPanelMode.Never; } set { ShowFilterPanelMode = value ? ShowFilterPanelMode.Default : ShowFilterPanelMode.Never; } }
        public int GroupFooterShowMode { get; set; }
    }

    public class GridOptionsBehavior : ColumnViewOptionsBehavior
    {
        public bool AllowIncrementalSearch2 { get; set; }
        public bool AllowPixelScrolling { get; set; }
    }

    public class GridOptionsCustomization : ViewOptionsBase
    {
        bool allowSort = true, allowFilter = true, allowColumnMoving = true, allowColumnResizing = true, allowGroup = true;
        public bool AllowSort { get { return allowSort; } set { Set(ref allowSort, value); } }
        public bool AllowFilter { get { return allowFilter; } set { Set(ref allowFilter, value); } }
        public bool AllowColumnMoving { get { return allowColumnMoving; } set { Set(ref allowColumnMoving, value); } }
        public bool AllowColumnResizing { get { return allowColumnResizing; } set { Set(ref allowColumnResizing, value); } }
        public bool AllowGroup { get { return allowGroup; } set { Set(ref allowGroup, value); } }
        public bool AllowRowSizing { get; set; }
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public class GridOptionsMenu : ViewOptionsBase
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public class GridOptionsNavigation : ViewOptionsBase
    {
        public bool AutoMoveRowFocus { get; set; } = true;
        public bool UseTabKey { get; set; } = true;
        public bool EnterMoveNextColumn { get; set; }
        public bool AutoFocusNewRow { get; set; }
        public bool UseOfficePageNavigation { get; set; } = true;
    }

    public class GridOptionsDetail : ViewOptionsBase
    {
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableDetailToolTip { get; set; }
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
    }

    public class GridOptionsPrint : ViewOptionsBase
    {
        public bool AutoWidth { get; set; } = true;
        public bool PrintHeader { get; set; } = true;
        public bool UsePrintStyles { get; set; }
    }

    public class GridOptionsSelection : ColumnViewOptionsSelection
    {
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject DetailTip { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButton { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButtonActive { get; } = new AppearanceObject();
        public AppearanceObject CustomizationFormHint { get; } = new AppearanceObject();
        public AppearanceObject FilterCloseButton { get; } = new AppearanceObject();
        public AppearanceObject FilterPanel { get; } = new AppearanceObject();
        public AppearanceObject FixedLine { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject TopNewRow { get; } = new AppearanceObject();
        public AppearanceObject RowSeparator { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
        /// <summary>
        /// Only these seven appearances rerun ApplyToGrid when changed, and only HeaderPanel, Row,
        /// FocusedRow and EvenRow reach the grid. The rest, and AppearancePrint, are stored but
        /// never painted, unlike DevExpress.
        /// </summary>
        internal IEnumerable<AppearanceObject> All { get { return new[] { HeaderPanel, Row, FocusedRow, FocusedCell, SelectedRow, EvenRow, OddRow }; } }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuEventArgs(GridHitInfo hitInfo) { HitInfo = hitInfo; }
        public GridHitInfo HitInfo { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    /// <summary>The table view of a GridControl.</summary>
    public class GridView : ColumnView
    {
        public GridView()
        {
            Action apply = ApplyToGrid;
            OptionsView.changed = apply; OptionsCustomization.changed = apply; OptionsBehavior.changed = apply; OptionsSelection.changed = apply;
            foreach (AppearanceObject a in Appearance.All) a.Changed += (s, e) => ApplyToGrid();
        }
        public GridView(GridControl grid) : this() { GridControl = grid; }
        /// <summary>The cell editor open in the grid, null when no cell is being edited.</summary>
        public TextBoxBase ActiveEditor { get { return GridControl?.EditingControl as TextBoxBase; } }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public new GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public new GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances AppearancePrint { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public string GroupPanelText { get; set; } = "";
        public string GroupFormat { get; set; }
        /// <summary>
        /// RowHeight, ColumnPanelRowHeight, IndicatorWidth and LevelIndent are stored but never
        /// applied to the DataGridView, unlike DevExpress, where they size rows, headers, the
        /// indicator and group indents.
        /// </summary>
        public int RowHeight { get; set; } = -1;
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int IndicatorWidth { get; set; } = -1;
        public int LevelIndent { get; set; } = -1;
        public int HorzScrollVisibility { get; set; }
        public int VertScrollVisibility { get; set; }
        public ScrollBars ScrollStyle { get; set; }
        public GridColumnSummaryItemCollection GroupSummary { get; } = new GridColumnSummaryItemCollection();
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event GridMenuEventHandler ShowGridMenu;
        public event GridMenuEventHandler PopupMenuShowing;
        public event EventHandler CustomDrawRowIndicator;
        public event EventHandler CustomDrawColumnHeader;
        public event EventHandler CustomDrawGroupRow;
        /// <summary>The grouped columns, outermost first.</summary>
        public List<GridColumn> GroupedColumns { get { return Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList(); } }
        public int GroupCount { get { return GroupedColumns.Count; } }
        public void ClearGrouping() { BeginUpdate(); foreach (GridColumn c in GroupedColumns) c.GroupIndex = -1; EndUpdate(); }
        /// <summary>
        /// Empty in this stub, because columns with a GroupIndex never form group rows in the
        /// DataGridView. DevExpress expands or collapses the group rows.
        /// </summary>
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        public void ExpandGroupRow(int rowHandle) { }
        public void CollapseGroupRow(int rowHandle) { }
        public void ShowCustomization() { ColumnsCustomization(); }
        /// <summary>
        /// HideCustomization and ShowFilterEditor do nothing here, whereas DevExpress closes the
        /// Customization Form and opens the filter editor.
        /// </summary>
        public void HideCustomization() { }
        public void ShowFilterEditor(GridColumn column) { }
        public bool IsGroupPanelVisible { get { return OptionsView.ShowGroupPanel; } }
        /// <summary>The first row shown at the top of the grid.</summary>
        public int TopRowIndex
        {
            get { return Grid == null ? 0 : Math.Max(0, Grid.FirstDisplayedScrollingRowIndex); }
            set { if (Grid != null && IsValidRowHandle(value)) Grid.FirstDisplayedScrollingRowIndex = value; }
        }
        /// <summary>The text of the filters in force, empty when nothing is filtered.</summary>
        public string FilterPanelText { get { return string.Join(" And ", Columns.Where(c => c.FilterInfo.FilterString != "").Select(c => c.FilterInfo.FilterString).Concat(ActiveFilterString != "" ? new[] { ActiveFilterString } : new string[0])); } }
        public void RefreshEditor(bool updateEditorValue) { Grid?.RefreshEdit(); }
        /// <summary>Shows a small window where hidden columns can be ticked back on and shown ones off.</summary>
        public void ColumnsCustomization()
        {
            // Shows a checked list of every column allowed in customization, and each tick toggles
            // Visible. This differs from the DevExpress Customization Form, which lists only
            // hidden columns.
            Form f = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, Size = new Size(200, 260), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false };
            CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            List<GridColumn> cols = Columns.Where(c => c.OptionsColumn.ShowInCustomizationForm).ToList();
            foreach (GridColumn c in cols) list.Items.Add(c.GetTextCaption(), c.Visible);
            list.ItemCheck += (s, e) => cols[e.Index].Visible = e.NewValue == CheckState.Checked;
            f.Controls.Add(list);
            f.Show(GridControl?.FindForm());
        }
        public GridHitInfo CalcHitInfo(Point pt)
        {
            GridHitInfo info = new GridHitInfo { HitPoint = pt };
            if (Grid == null) return info;
            DataGridView.HitTestInfo h = Grid.HitTest(pt.X, pt.Y);
            // Only column headers, cells and row headers are recognised, and any other point keeps
            // the default hit. DevExpress also reports the group panel, footer and other areas.
            if (h.Type == DataGridViewHitTestType.ColumnHeader) { info.HitTest = GridHitTest.Column; info.Column = ColumnOf(Grid.Columns[h.ColumnIndex]); }
            else if (h.Type == DataGridViewHitTestType.Cell) { info.HitTest = GridHitTest.RowCell; info.RowHandle = h.RowIndex; info.Column = ColumnOf(Grid.Columns[h.ColumnIndex]); }
            else if (h.Type == DataGridViewHitTestType.RowHeader) { info.HitTest = GridHitTest.RowIndicator; info.RowHandle = h.RowIndex; }
            return info;
        }
        public GridHitInfo CalcHitInfo(int x, int y) { return CalcHitInfo(new Point(x, y)); }
        public override bool CanShowFilterButton(GridColumn column) { return OptionsCustomization.AllowFilter && base.CanShowFilterButton(column); }
        internal bool RaiseShowGridMenu(GridHitInfo info)
        {
            GridMenuEventArgs e = new GridMenuEventArgs(info);
            ShowGridMenu?.Invoke(this, e);
            PopupMenuShowing?.Invoke(this, e);
            return e.Allow;
        }
        /// <summary>Shows the columns again in VisibleIndex order; forms call it through reflection.</summary>
        void RefreshVisibleColumnsList() { ApplyToGrid(); }
        /// <summary>Makes the DataGridView show this view: one DataGridView column per GridColumn, in VisibleIndex order.</summary>
        internal override void ApplyToGrid()
        {
            DataGridView g = Grid;
            if (g == null || lockUpdate > 0 || syncing) return;
            syncing = true;
            try
            {
                bool editable = OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && !base.OptionsBehavior.ReadOnly && base.OptionsBehavior.Editable;
                g.ReadOnly = !editable;
                g.AllowUserToAddRows = editable && OptionsView.NewItemRowPosition != NewItemRowPosition.None && g.DataSource != null;
                g.RowHeadersVisible = OptionsView.ShowIndicator;
                g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                g.MultiSelect = OptionsSelection.MultiSelect || base.OptionsSelection.MultiSelect;
                g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
                g.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
                g.CellBorderStyle = OptionsView.ShowHorzLines && OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single
                    : OptionsView.ShowHorzLines ? DataGridViewCellBorderStyle.SingleHorizontal
                    : OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
                g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                g.EnableHeadersVisualStyles = false;
                Appearance.HeaderPanel.ApplyTo(g.ColumnHeadersDefaultCellStyle);
                Appearance.Row.ApplyTo(g.DefaultCellStyle);
                if (!Appearance.FocusedRow.BackColor.IsEmpty) g.DefaultCellStyle.SelectionBackColor = Appearance.FocusedRow.BackColor;
                if (!Appearance.FocusedRow.ForeColor.IsEmpty) g.DefaultCellStyle.SelectionForeColor = Appearance.FocusedRow.ForeColor;
                if (OptionsView.EnableAppearanceEvenRow && !Appearance.EvenRow.BackColor.IsEmpty) g.AlternatingRowsDefaultCellStyle.BackColor = Appearance.EvenRow.BackColor;
                HashSet<DataGridViewColumn> used = new HashSet<DataGridViewColumn>();
                foreach (GridColumn c in Columns)
                {
                    bool isCheck = c.ColumnEdit is RepositoryItemCheckEdit || c.ColumnType == typeof(bool);
                    if (c.gridColumn != null && (c.gridColumn.DataGridView != g || (c.gridColumn is DataGridViewCheckBoxColumn) != isCheck)) { if (c.gridColumn.DataGridView == g) g.Columns.Remove(c.gridColumn); c.gridColumn = null; }
                    if (c.gridColumn == null)
                    {
                        c.gridColumn = isCheck ? new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                        g.Columns.Add(c.gridColumn);
                    }
                    DataGridViewColumn dc = c.gridColumn;
                    used.Add(dc);
                    dc.Name = c.Name != "" ? c.Name : c.FieldName;
                    dc.DataPropertyName = c.FieldName;
                    dc.HeaderText = c.GetTextCaption();
                    dc.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly;
                    dc.SortMode = OptionsCustomization.AllowSort && c.OptionsColumn.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.Programmatic;
                    dc.Resizable = c.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
                    if (OptionsView.ColumnAutoWidth) dc.FillWeight = Math.Max(1, c.Width); else dc.Width = Math.Max(dc.MinimumWidth, c.Width);
                    dc.Visible = c.VisibleIndex >= 0;
                    c.AppearanceHeader.ApplyTo(dc.HeaderCell.Style);
                }
                foreach (DataGridViewColumn dc in g.Columns.Cast<DataGridViewColumn>().Where(x => !used.Contains(x)).ToList()) g.Columns.Remove(dc);
                List<GridColumn> order = VisibleColumns.Concat(Columns.Where(c => c.VisibleIndex < 0)).ToList();
                for (int i = 0; i < order.Count; i++) order[i].gridColumn.DisplayIndex = i;
            }
            finally { syncing = false; }
        }
        internal override void OnGridCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnGridCellFormatting(e);
            if (e.RowIndex < 0 || (RowStyle == null && RowCellStyle == null)) return;
            // Handlers get a new blank appearance shared by RowStyle and RowCellStyle, not the
            // cell's current appearance as in DevExpress.
            AppearanceObject a = new AppearanceObject();
            RowStyle?.Invoke(this, new RowStyleEventArgs(e.RowIndex, a));
            if (e.ColumnIndex >= 0) RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, ColumnOf(Grid.Columns[e.ColumnIndex]), a));
            a.ApplyTo(e.CellStyle);
        }
        protected override XElement SaveOptions()
        {
            return new XElement("Options",
                new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel), new XAttribute("ColumnAutoWidth", OptionsView.ColumnAutoWidth),
                new XAttribute("ShowHorzLines", OptionsView.ShowHorzLines), new XAttribute("ShowVertLines", OptionsView.ShowVertLines),
                new XAttribute("ShowFooter", OptionsView.ShowFooter));
        }
        protected override void RestoreOptions(XElement x)
        {
            OptionsView.ShowGroupPanel = (bool?)x.Attribute("ShowGroupPanel") ?? OptionsView.ShowGroupPanel;
            OptionsView.ColumnAutoWidth = (bool?)x.Attribute("ColumnAutoWidth") ?? OptionsView.ColumnAutoWidth;
            OptionsView.ShowHorzLines = (bool?)x.Attribute("ShowHorzLines") ?? OptionsView.ShowHorzLines;
            OptionsView.ShowVertLines = (bool?)x.Attribute("ShowVertLines") ?? OptionsView.ShowVertLines;
            OptionsView.ShowFooter = (bool?)x.Attribute("ShowFooter") ?? OptionsView.ShowFooter;
        }
    }

    public class GridColumnSummaryItemCollection : System.Collections.ObjectModel.Collection<GridSummaryItem>
    {
        public void AddRange(GridSummaryItem[] items) { foreach (GridSummaryItem i in items) Add(i); }
    }
}
