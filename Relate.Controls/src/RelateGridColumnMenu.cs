/*
 * Builds the context menu for a grid column header, covering sorting, grouping, hiding a column,
 * filtering, grid-line and auto-width toggles, best fit, a column settings dialog and a settings
 * reset. InitMenu only stores the column, its GridView and the owning RelateGridControl. Each time
 * the menu opens, the Popup handler reads those fields to set every item's Enabled, Checked and
 * Text. Click handlers act directly on the stored objects, so InitMenu must run before the menu is
 * shown.
 */
using System;
using System.Reflection;
using System.Resources;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;


// Class RelateGridColumnMenu

namespace Relate.Controls
{
  [System.ComponentModel.DesignTimeVisible(false)]
  [System.ComponentModel.ToolboxItem(false)]
  public class RelateGridColumnMenu : System.Windows.Forms.ContextMenu
  {
    // Data Members
    ResourceManager   res;
    RelateGridControl grd_Control;
    /// <summary>
    /// Column the menu was opened on; when null, the popup disables the column commands.
    /// </summary>
    GridColumn        gColumn;
    GridView          sGridView;
    /// <summary>
    /// Items whose text or enabled state is rewritten on every popup are kept as fields; the rest
    /// are added without a reference.
    /// </summary>
    GridMenuItem      itemGroup;
    GridMenuItem      itemFieldChooser;
    GridMenuItem      itemFilter;
    GridMenuItem      itemClearFilter;
    GridMenuItem      itemBestFit;
    GridMenuItem      itemGroupBox;
    GridMenuItem      itemAutoWidth;
    GridMenuItem      itemHorzLine;
    GridMenuItem      itemVertLine;
    GridMenuItem      itemResetSettings;
    GridMenuItem      itemColumnSettings;

    // Constructor
    public RelateGridColumnMenu()
    {
      System.Drawing.Bitmap[] myBitmaps = new System.Drawing.Bitmap[8];

      try 
      {
        // Images come from a resource in this assembly; any exception leaves the later slots null,
        // and those items get no image.
        res = new ResourceManager("Relate.Controls.GridMenuItem",  Assembly.GetExecutingAssembly());
        myBitmaps[0] = (System.Drawing.Bitmap) res.GetObject("sort_a");
        myBitmaps[1] = (System.Drawing.Bitmap) res.GetObject("sort_d");
        myBitmaps[2] = (System.Drawing.Bitmap) res.GetObject("group");
        myBitmaps[3] = (System.Drawing.Bitmap) res.GetObject("columns");
        myBitmaps[4] = (System.Drawing.Bitmap) res.GetObject("best_fit");
        myBitmaps[5] = (System.Drawing.Bitmap) res.GetObject("filter");
        myBitmaps[6] = (System.Drawing.Bitmap) res.GetObject("clearfilter");
        myBitmaps[7] = (System.Drawing.Bitmap) res.GetObject("cleargrouping");
      } 
      catch {}

      // Create Menu items
      this.MenuItems.Add(new GridMenuItem("Sort Ascending" , new EventHandler(OnClickedSortAscending) , myBitmaps[0]));
      this.MenuItems.Add(new GridMenuItem("Sort Descending" , new EventHandler(OnClickedSortDescending) , myBitmaps[1]));
      this.MenuItems.Add(new GridMenuItem("-"));
			itemGroup = new GridMenuItem("" , new EventHandler(OnClickedGroup) , myBitmaps[3]);
      this.MenuItems.Add(itemGroup);
      itemGroupBox = new GridMenuItem("Group By this Column" , new EventHandler(OnClickedGroupBox) , null);
      this.MenuItems.Add(itemGroupBox);
      this.MenuItems.Add(new GridMenuItem("-"));
      this.MenuItems.Add(new GridMenuItem("Remove this Column" , new EventHandler(OnRemoveColumn) , myBitmaps[7]));
      itemFieldChooser = new GridMenuItem("Column Chooser" , new EventHandler(OnClickedColumnSettings), myBitmaps[3]);
      this.MenuItems.Add(itemFieldChooser);
      this.MenuItems.Add(new GridMenuItem("-"));
			itemAutoWidth = new GridMenuItem("Auto-width Columns - On" , new EventHandler(OnClickedAutoWidth) , null);
      this.MenuItems.Add(itemAutoWidth);
      this.MenuItems.Add(new GridMenuItem("-"));
			itemFilter = new GridMenuItem("Switch on Filter" , new EventHandler(OnClickedFilter) , myBitmaps[5]);
      this.MenuItems.Add(itemFilter);
      itemClearFilter = new GridMenuItem("Clear Filter" , new EventHandler(OnClickedClearFilter) , myBitmaps[6]);
      this.MenuItems.Add(itemClearFilter);
      this.MenuItems.Add(new GridMenuItem("-"));
			itemHorzLine = new GridMenuItem("Horizontal Line - On" , new EventHandler(OnHorzLine) , null);
      this.MenuItems.Add(itemHorzLine);
      itemVertLine = new GridMenuItem("Vertical Line - On" , new EventHandler(OnVertLine) , null);
      this.MenuItems.Add(itemVertLine);
      this.MenuItems.Add(new GridMenuItem("-"));
			this.MenuItems.Add(new GridMenuItem("Best Fit (this column)" , new EventHandler(OnClickedBestFit) , myBitmaps[4]));
      itemBestFit = new GridMenuItem("Best Fit (all columns)" , new EventHandler(OnClickedBestFitAll) , myBitmaps[4]);
      this.MenuItems.Add(itemBestFit);
      this.MenuItems.Add(new GridMenuItem("-"));
      itemResetSettings = new GridMenuItem("Reset Grid Settings" , new EventHandler(OnResetSettings) , null);
      this.MenuItems.Add(itemResetSettings); 
 
      // State is recomputed on each opening rather than in InitMenu, so it matches the column and
      // view settings at the moment the menu appears.
      this.Popup += new EventHandler(m_Popup);
    }

    // Class specific methods
    public void InitMenu(GridColumn col , GridView sView , RelateGridControl grd)
    {
      gColumn = col;
      sGridView = sView;
      grd_Control = grd;
    }

    // Event handlers
    protected virtual void m_Popup(object sender, EventArgs e)
    {
      int        loop;

      foreach (System.Windows.Forms.MenuItem loopVariable in this.MenuItems) 
      { 
        // Every item starts enabled only when a column is set, and unchecked; the lines below then
        // override individual items.
        loopVariable.Enabled = (gColumn != null);
        loopVariable.Checked = false; 
      }
      itemGroup.Enabled = false;
      itemGroupBox.Enabled = false;
      itemFilter.Enabled = false;
      // These items act on the whole view, so their state depends on the view rather than the
      // column.
      itemBestFit.Enabled = (sGridView != null);
      itemFieldChooser.Enabled = (sGridView != null);
      itemAutoWidth.Enabled = (sGridView != null);
      itemHorzLine.Enabled = (sGridView != null);
      itemVertLine.Enabled = (sGridView != null);     
      itemResetSettings.Enabled = (sGridView != null);

      // loop holds the index of the sort item to check: 0 for ascending, 1 for descending, -1 for
      // neither. This relies on the two sort items being added first in the constructor.
      loop = -1;
			itemGroup.Text = "Group By this Column";
      if (gColumn != null)
      {
        itemGroup.Enabled = true;
        itemGroupBox.Enabled = true;
        if (gColumn.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending) loop = 0;
        if (gColumn.SortOrder == DevExpress.Data.ColumnSortOrder.Descending) loop = 1;
        if (gColumn.GroupIndex == -1)
          itemGroup.Text = "Group By this Column";
        else
          itemGroup.Text = "Don't Group By this Column";
        // Clear Filter is usable only while the column has a non-empty filter string.
        itemClearFilter.Enabled = (gColumn.FilterInfo.FilterString != "");
        if (sGridView != null && sGridView.OptionsView.ShowGroupPanel) 
          itemGroupBox.Text = "Hide Group Panel";
        else
          itemGroupBox.Text = "Show Group Panel";
        // When filtering is allowed, the item offers to switch it off, but only while no filter is
        // applied. When it is not allowed, the item stays disabled unless it is re-enabled below.
        if (gColumn.OptionsFilter.AllowFilter)
        {
          itemFilter.Text = "Switch off Filter";
          itemFilter.Enabled = (gColumn.FilterInfo.FilterString == "");
        }
        else
          itemFilter.Text = "Switch on Filter";
      }
			// Without a view the toggle texts fall back to their "On" form.
			if (sGridView != null && sGridView.OptionsView.ColumnAutoWidth) 
				itemAutoWidth.Text = "Auto-width Columns - Off";
			else
				itemAutoWidth.Text = "Auto-width Columns - On";
			// As with auto-width, each line label names the action a click performs, so lines that
			// are currently shown read Off.
			if (sGridView != null && sGridView.OptionsView.ShowHorzLines) 
				itemHorzLine.Text = "Horizontal Lines - Off";
			else
				itemHorzLine.Text = "Horizontal Lines - On";
			if (sGridView != null && sGridView.OptionsView.ShowVertLines) 
				itemVertLine.Text = "Vertical Lines - Off";
			else
				itemVertLine.Text = "Vertical Lines - On";
      if (loop != -1) this.MenuItems[loop].Checked = true;
      if (sGridView != null)
      {
        if (gColumn != null)
        {
          // With a view, incremental search allowed and no filter applied, the filter item becomes
          // usable even when filtering is off. Example: AllowFilter false, AllowIncrementalSearch
          // true and an empty filter string give an enabled Switch on Filter item.
          if (sGridView.OptionsBehavior.AllowIncrementalSearch && (gColumn.FilterInfo.FilterString == "")) 
            itemFilter.Enabled = true;
          // The check mark follows whether the view can show a filter button for this column.
          itemFilter.Checked = sGridView.CanShowFilterButton(gColumn);
        }
      }
    }
    protected virtual void OnClickedSortAscending(object sender, EventArgs e)
    {
      gColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
    }
    protected virtual void OnClickedSortDescending(object sender, EventArgs e)
    {
      gColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
    }
    protected virtual void OnClickedGroup(object sender, EventArgs e)
    {
			// An ungrouped column (GroupIndex -1) becomes the last grouping level: with two
			// columns already grouped it gets GroupIndex 2. Without a view it goes to level 0.
			if (gColumn.GroupIndex == -1) 
      {
				if (sGridView == null) 
					gColumn.GroupIndex = 0;
			  else 
        {
          sGridView.OptionsView.ShowGroupPanel = true;
          gColumn.GroupIndex = sGridView.GroupedColumns.Count;
        }
      }
			else 
      {
        // Ungrouping puts the column back among the visible columns at position 0, the leftmost.
        gColumn.GroupIndex = -1;
        gColumn.VisibleIndex = 0;
      }
    }
    protected virtual void OnClickedGroupBox(object sender, EventArgs e)
    {
      if (sGridView.OptionsView.ShowGroupPanel)
        sGridView.OptionsView.ShowGroupPanel = false;
      else
        sGridView.OptionsView.ShowGroupPanel = true;
    }
    protected virtual void OnRemoveColumn(object sender, EventArgs e)
    {
      // Counts visible columns by subtracting those with a negative VisibleIndex from the total.
      // The column is hidden only if more than one stays visible, so the last visible column
      // cannot be removed. Example: 5 columns with 3 hidden gives 2, so the column is hidden; with
      // 4 hidden the count is 1 and nothing changes.
      int count = sGridView.Columns.Count;
      for(int i=1;i<=sGridView.Columns.Count;i++)
      {
        if(sGridView.Columns[i-1].VisibleIndex<0)
        {
          count--;
        }
      }
      if(count>1)
        gColumn.VisibleIndex = -1;
    }
    protected virtual void OnFieldChoose(object sender, EventArgs e)
    {
      sGridView.ColumnsCustomization();
    }
    protected virtual void OnClickedBestFit(object sender, EventArgs e)
    {
      gColumn.BestFit();
    }
    protected virtual void OnClickedBestFitAll(object sender, EventArgs e)
    {
      sGridView.BestFitColumns();
    }
    protected virtual void OnClickedFilter(object sender, EventArgs e)
    {
      if (gColumn.OptionsFilter.AllowFilter)
        gColumn.OptionsFilter.AllowFilter = false;
      else
        gColumn.OptionsFilter.AllowFilter = true;
      // LayoutChanged follows the option change so the view recalculates its layout with it.
      sGridView.LayoutChanged();
    }
    protected virtual void OnClickedClearFilter(object sender, EventArgs e)
    {
      gColumn.ClearFilter();
      // The filter item stays disabled until the next popup recomputes it.
      itemFilter.Enabled = false;
    }
    protected virtual void OnHorzLine(object sender, EventArgs e)
    {
      if (sGridView.OptionsView.ShowHorzLines)
        sGridView.OptionsView.ShowHorzLines = false;
      else
				sGridView.OptionsView.ShowHorzLines = true;
      // Layout is refreshed after the toggle; OnVertLine does the same for vertical lines.
      sGridView.LayoutChanged();
    }
    protected virtual void OnVertLine(object sender, EventArgs e)
    {
      if (sGridView.OptionsView.ShowVertLines)
        sGridView.OptionsView.ShowVertLines = false;
      else
				sGridView.OptionsView.ShowVertLines = true;
      sGridView.LayoutChanged();
    }
    protected virtual void OnClickedAutoWidth(object sender, EventArgs e)
    {
			if (sGridView.OptionsView.ColumnAutoWidth)
        sGridView.OptionsView.ColumnAutoWidth = false;
			else
        sGridView.OptionsView.ColumnAutoWidth = true;
    }
    protected virtual void OnResetSettings(object sender, EventArgs e)
    {
      // Settings are reset on the grid control before its data is filled again.
      grd_Control.ResetGridSettings();
      grd_Control.OnFillData();
    }
    protected virtual void OnClickedColumnSettings(object sender, EventArgs e)
    {
      // Opens the column settings dialog modally for the current view and grid control. ShowDialog
      // returns only after the dialog is dismissed; the form is then closed and the reference
      // dropped.
      RelateControls.frmGridColSettings fGridColSettings = new RelateControls.frmGridColSettings(sGridView , grd_Control);
      fGridColSettings.ShowDialog();
      fGridColSettings.Close();
      fGridColSettings = null;
    }
  }
}  
