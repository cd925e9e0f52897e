/*
 * A three-item menu (Full Expand, Full Collapse, Clear Grouping) with a separator, bound to a
 * DevExpress TreeList through InitMenu. Icons come from an embedded resource. The click handlers
 * are virtual so that derived menus can override them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Relate.Controls
{
	[ToolboxItem(false)]
		public class TreeListGroupPanelMenu : System.Windows.Forms.ContextMenu 
	{
		private System.Resources.ResourceManager res;
		private DevExpress.XtraTreeList.TreeList sTreeList;
		
		public TreeListGroupPanelMenu() 
		{
			// A failure while loading the icons is swallowed, which leaves null slots and items
			// without icons.
			Bitmap[] im = new Bitmap[3];
			try 
			{
				res = new System.Resources.ResourceManager("DevExpress.XtraGrid.Menu.TreeListMenuItem", Assembly.GetExecutingAssembly());
				im[0] = (Bitmap)res.GetObject("fullexpand");
				im[1] = (Bitmap)res.GetObject("fullcollapse");
				im[2] = (Bitmap)res.GetObject("cleargrouping");
			} 
			catch 
			{
			}
			this.MenuItems.Add(new TreeListMenuItem("Full Expand", new EventHandler(this.OnClickedFullExpand), im[0]));
			this.MenuItems.Add(new TreeListMenuItem("Full Collapse", new EventHandler(this.OnClickedFullCollapse), im[1]));
			this.MenuItems.Add(new TreeListMenuItem("-"));
			this.MenuItems.Add(new TreeListMenuItem("Clear Grouping", new EventHandler(this.OnClickedClearGrouping), im[2]));
		}
		
		/// <summary>
		/// Passing null disables every item, including the separator. Call this before the menu is
		/// shown.
		/// </summary>
		public void InitMenu(DevExpress.XtraTreeList.TreeList sView)
		{
			sTreeList = sView;
			foreach(MenuItem mi in this.MenuItems) mi.Enabled = sTreeList != null;
		}
		
		protected virtual void OnClickedFullExpand(object sender, System.EventArgs e) 
		{
		}
		
		protected virtual void OnClickedFullCollapse(object sender, System.EventArgs e) 
		{
		}
		protected virtual void OnClickedClearGrouping(object sender, System.EventArgs e) 
		{
		}
	}	
}
