/*
 * A right-click menu for a tree list column header that sorts or hides the column, opens the
 * column chooser, toggles auto-width and grid lines, best-fits columns and resets settings. The
 * constructor builds a fixed list of items, with icons read from an embedded resource. InitMenu
 * binds the column and the tree list that the click handlers act on, so it must run before the
 * menu is shown. On each popup, items are enabled by which of those are bound, the toggle labels
 * are rewritten from the list's current options, and the sort item matching the column's order is
 * checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Relate.Controls
{
	[DesignTimeVisible(false), ToolboxItem(false)]
		public class RelateTreeListColumnMenu : System.Windows.Forms.ContextMenu 
	{
		private System.Resources.ResourceManager res;
		private RelateTreeList  grd_Control;
		/// <summary>
		/// Column that the sort, remove and single-column best-fit items act on, set by InitMenu.
		/// </summary>
		private DevExpress.XtraTreeList.Columns.TreeListColumn gColumn;
		/// <summary>
		/// Tree list that the chooser, best-fit-all, line, auto-width and reset items act on, set
		/// by InitMenu.
		/// </summary>
		private RelateTreeList sTreeList;
		/// <summary>
		/// Items held in fields so m_Popup can enable them or change their text after construction.
		/// </summary>
		private TreeListMenuItem	itemFieldChooser;
		private TreeListMenuItem	itemBestFit;
		private TreeListMenuItem	itemAutoWidth;
		private TreeListMenuItem	itemHorzLine;
		private TreeListMenuItem	itemVertLine;
		private TreeListMenuItem	itemResetSettings;

		public RelateTreeListColumnMenu() 
		{
			// Five icon slots. If resource loading throws, the catch leaves the slots not yet
			// filled as null, and those items are built without an image.
			Bitmap[] im = new Bitmap[5];
			try 
			{
				res = new System.Resources.ResourceManager("Relate.Controls.GridMenuItem", Assembly.GetExecutingAssembly());
				im[0] = (Bitmap)res.GetObject("sort_a");
				im[1] = (Bitmap)res.GetObject("sort_d");
				im[2] = (Bitmap)res.GetObject("cleargrouping");
				im[3] = (Bitmap)res.GetObject("columns");
				im[4] = (Bitmap)res.GetObject("best_fit");
			} 
			catch 
			{
			}
			// Item order matters: sort ascending must be item 0 and sort descending item 1,
			// because m_Popup checks MenuItems[cur] by those indexes.
			this.MenuItems.Add(new TreeListMenuItem("Sort Ascending", new EventHandler(this.OnClickedSortAscending), im[0]));
			this.MenuItems.Add(new TreeListMenuItem("Sort Descending", new EventHandler(this.OnClickedSortDescending), im[1]));
			// The text-only constructor creates an item that is not owner-drawn, so a "-" item
			// renders as a standard separator.
			this.MenuItems.Add(new TreeListMenuItem("-"));
			this.MenuItems.Add(new TreeListMenuItem("Remove this Column", new EventHandler(this.OnRemoveColumn), im[2]));
			itemFieldChooser = new TreeListMenuItem("Column Chooser", new EventHandler(this.OnFieldChoose), im[3]);
			this.MenuItems.Add(itemFieldChooser);
			this.MenuItems.Add(new TreeListMenuItem("-"));
			// Toggle items start with placeholder text, which m_Popup replaces each time the menu
			// opens.
			itemAutoWidth = new TreeListMenuItem("Auto-width Columns - On", new EventHandler(this.OnClickedAutoWidth), null);
			this.MenuItems.Add(itemAutoWidth);
			this.MenuItems.Add(new TreeListMenuItem("-"));
			itemHorzLine = new TreeListMenuItem("Horizontal Line - On", new EventHandler(this.OnHorzLine), null);
			this.MenuItems.Add(itemHorzLine);
			itemVertLine = new TreeListMenuItem("Vertical Line - On", new EventHandler(this.OnVertLine), null);
			this.MenuItems.Add(itemVertLine);
			this.MenuItems.Add(new TreeListMenuItem("-"));
			this.MenuItems.Add(new TreeListMenuItem("Best Fit (this column)", new EventHandler(this.OnClickedBestFit), im[4]));
			itemBestFit = new TreeListMenuItem("Best Fit (all columns)", new EventHandler(this.OnClickedBestFitAll), im[4]);
			this.MenuItems.Add(itemBestFit);
			this.MenuItems.Add(new TreeListMenuItem("-"));
			itemResetSettings = new TreeListMenuItem("Reset Grid Settings", new EventHandler(this.OnResetSettings), null);
			this.MenuItems.Add(itemResetSettings);
			this.Popup += new EventHandler(this.m_Popup);
		}
		
		/// <summary>
		/// Call before showing the menu, because the popup and click handlers read only these
		/// fields.
		/// </summary>
		public void InitMenu(DevExpress.XtraTreeList.Columns.TreeListColumn col, RelateTreeList tv, RelateTreeList grd)
		{
			gColumn = col;
			sTreeList = tv;
			grd_Control = grd;
		}
		protected virtual void m_Popup(object sender, System.EventArgs e) 
		{
			// First pass: with no column bound, every item is disabled. Checks are cleared on
			// every popup so a previous sort mark does not carry over.
			foreach(MenuItem mi in this.MenuItems) 
			{
				mi.Enabled = gColumn != null;
				mi.Checked = false;
			}
			// Second pass: list-level items follow whether a tree list is bound, overriding the
			// first pass even when no column was given.
			itemBestFit.Enabled = sTreeList != null;
			itemFieldChooser.Enabled = sTreeList != null;
			itemAutoWidth.Enabled = sTreeList != null;
			itemHorzLine.Enabled = sTreeList != null;
			itemVertLine.Enabled = sTreeList != null;
			itemResetSettings.Enabled = sTreeList != null;
			
			// Index of the item to check: 0 when sorted ascending, 1 when descending, -1 when
			// unsorted or no column is bound.
			int cur = -1;
			if(gColumn != null) 
			{
				if(gColumn.SortOrder == SortOrder.Ascending) cur = 0;
				if(gColumn.SortOrder == SortOrder.Descending) cur = 1;
			}
			// Without a list the toggle texts fall back to their "On" form.
			if(sTreeList != null && sTreeList.OptionsView.AutoWidth) itemAutoWidth.Text = "Auto-width Columns - Off"; else itemAutoWidth.Text = "Auto-width Columns - On";
			// Each label names what a click will do; for example, with ShowHorzLines true the item
			// reads "Horizontal Lines - Off".
			if(sTreeList != null && sTreeList.OptionsView.ShowHorzLines) itemHorzLine.Text = "Horizontal Lines - Off"; else itemHorzLine.Text = "Horizontal Lines - On";
			if(sTreeList != null && sTreeList.OptionsView.ShowVertLines) itemVertLine.Text = "Vertical Lines - Off"; else itemVertLine.Text = "Vertical Lines - On";
			if(cur != -1) this.MenuItems[cur].Checked = true;
		}
	
		protected virtual void OnClickedSortAscending(object sender, System.EventArgs e) 
		{
			gColumn.SortOrder = SortOrder.Ascending;
		}
		
		protected virtual void OnClickedSortDescending(object sender, System.EventArgs e) 
		{
			gColumn.SortOrder = SortOrder.Descending;
		}
		
		/// <summary>
		/// Hides the column by setting VisibleIndex to -1. It does nothing for the first visible
		/// column, or unless more than one column is visible. colsCount starts at the total and
		/// drops once for each hidden column. With 5 columns and 3 hidden it is 2, so the column is
		/// removed; with 4 hidden it is 1, so nothing happens.
		/// </summary>
		protected virtual void OnRemoveColumn(object sender, System.EventArgs e) 
		{
			if(gColumn.VisibleIndex == 0) return;
			int colsCount = sTreeList.Columns.Count; 
			// Runs i from 1 to Count and reads index i-1, which visits each column once.
			for(int i = 1; i <= sTreeList.Columns.Count; i++) 
			{ 
				if(sTreeList.Columns[i-1].VisibleIndex < 0) 
				{ 
					colsCount--; 
				} 
			} 
			if(colsCount>1) gColumn.VisibleIndex = -1; 
		}
		
		protected virtual void OnFieldChoose(object sender, System.EventArgs e) 
		{
			sTreeList.ColumnsCustomization();
		}
		
		protected virtual void OnClickedBestFit(object sender, System.EventArgs e) 
		{
			gColumn.BestFit();
		}
		protected virtual void OnClickedBestFitAll(object sender, System.EventArgs e) 
		{
			sTreeList.BestFitColumns();
		}

		protected virtual void OnClickedFilter(object sender, System.EventArgs e) 
		{
		}
		
		protected virtual void OnClickedClearFilter(object sender, System.EventArgs e) 
		{
		}
		
		protected virtual void OnHorzLine(object sender, System.EventArgs e) 
		{
			// LayoutChanged makes the list recalculate and repaint with the new line setting.
			if(sTreeList.OptionsView.ShowHorzLines) sTreeList.OptionsView.ShowHorzLines = false; else sTreeList.OptionsView.ShowHorzLines = true;
			sTreeList.LayoutChanged(); 

		}

		protected virtual void OnVertLine(object sender, System.EventArgs e) 
		{
			if(sTreeList.OptionsView.ShowVertLines) sTreeList.OptionsView.ShowVertLines = false; else sTreeList.OptionsView.ShowVertLines = true;
			sTreeList.LayoutChanged(); 
		}

		protected virtual void OnClickedAutoWidth(object sender, System.EventArgs e) 
		{
			if(sTreeList.OptionsView.AutoWidth) sTreeList.OptionsView.AutoWidth = false; else sTreeList.OptionsView.AutoWidth = true;
		}

		protected virtual void OnResetSettings (object sender, System.EventArgs e) 
		{
			sTreeList.ResetGridSettings();
		}
	}	
}
