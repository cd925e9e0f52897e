/*
 * Builds a right-click menu for a grid's group panel with Full Expand, Full Collapse and Clear
 * Grouping commands, each forwarding to the matching call on a GridView. The caller must pass that
 * view through InitMenu before any item is clicked, since the click handlers read it from the
 * stored field; InitMenu also decides which items are usable.
 */
using System;
using System.Reflection;
using System.Resources;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;


// Class GridGroupPanelMenu

namespace Relate.Controls
{
  [System.ComponentModel.ToolboxItem(false)]
  public class GridGroupPanelMenu : System.Windows.Forms.ContextMenu
  {
    // Data Members
    ResourceManager   res;
    GridView          sGridView;

    // Constructor
    public GridGroupPanelMenu()
    {
      // One slot per command image; if loading throws, the remaining slots stay null and those
      // items are created without an image.
      System.Drawing.Bitmap[] myBitmaps = new System.Drawing.Bitmap[3];;
      
      try 
      {
        res = new ResourceManager("DevExpress.XtraGrid.Menu.GridMenuItem",  Assembly.GetExecutingAssembly());
        myBitmaps[0] = (System.Drawing.Bitmap) res.GetObject("fullexpand");
				myBitmaps[1] = (System.Drawing.Bitmap) res.GetObject("fullcollapse");
				myBitmaps[2] = (System.Drawing.Bitmap) res.GetObject("cleargrouping");
      } 
      catch {}

			// Create Menu items
			this.MenuItems.Add(new GridMenuItem("Full Expand" , new EventHandler(OnClickedFullExpand) , myBitmaps[0]));
			this.MenuItems.Add(new GridMenuItem("Full Collapse" , new EventHandler(OnClickedFullCollapse) , myBitmaps[1]));
			this.MenuItems.Add(new GridMenuItem("-"));
			this.MenuItems.Add(new GridMenuItem("Clear Grouping" , new EventHandler(OnClickedClearGrouping) , myBitmaps[2]));
    }

    // Class specific methods			
    public void InitMenu(GridView sView)
    {
      sGridView = sView;
			foreach (System.Windows.Forms.MenuItem loopVariable in this.MenuItems) loopVariable.Enabled = (sGridView != null);
			if (sGridView != null)
			{
				// Replaces the enable state set just above: with a view, every item, separator
				// included, is usable only when at least one column is grouped.
				foreach (System.Windows.Forms.MenuItem loopVariable in this.MenuItems) loopVariable.Enabled = (sGridView.GroupedColumns.Count != 0);
			}
    }

    // Event handlers
    protected virtual void OnClickedFullExpand(object sender, EventArgs e)
    {
      sGridView.ExpandAllGroups();
    }
    protected virtual void OnClickedFullCollapse(object sender, EventArgs e)
    {
      sGridView.CollapseAllGroups();
    }
    protected virtual void OnClickedClearGrouping(object sender, EventArgs e)
    {
      sGridView.ClearGrouping();
    }
  }
}
