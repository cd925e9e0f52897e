/*
 * A DevExpress grid used for data entry. It takes the Office 2003 style and a Tahoma 8.25pt font
 * when constructed. Once created, it changes its default view: it turns off the column, footer and
 * group-panel menus. It also turns off filtering, the group panel, the new-item row and the row
 * indicator, and opens editors on mouse-up with their text selected. Column captions present at
 * creation time are made upper case.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using DevExpress.Utils.Controls;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.BandedGrid;
using System.Drawing;
using DevExpress.XtraTreeList.Controls;

namespace Relate.Controls
{
	public class RelateEntryGridControl : DevExpress.XtraGrid.GridControl
	{
		private GridView gv;

		public RelateEntryGridControl()
		{
			this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.LookAndFeel.UseDefaultLookAndFeel = true;
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// The cast assumes the default view is a GridView; any other view type throws here.
			this.gv = (GridView)this.DefaultView;

			// control how it looks
			this.gv.OptionsMenu.EnableColumnMenu = false;
			this.gv.OptionsMenu.EnableFooterMenu = false;
			this.gv.OptionsMenu.EnableGroupPanelMenu=false; 
			this.gv.OptionsCustomization.AllowFilter = false; 
			// Sorting stays available while filtering is turned off.
			this.gv.OptionsCustomization.AllowSort = true; 
			this.gv.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.gv.Appearance.HeaderPanel.Options.UseTextOptions = true;
			this.gv.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.gv.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
			this.gv.OptionsView.ShowGroupPanel = false; 
			this.gv.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			this.gv.OptionsView.ShowIndicator = false;
			// Editors open on mouse-up, and their whole content is selected, so typing overwrites
			// the cell.
			this.gv.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
			this.gv.OptionsBehavior.AutoSelectAllInEditor = true;

			// force all columns to uppercase
			for(int a =0; a< this.gv.Columns.Count;a++)
			{
				// Only columns already in the view at creation are changed, and empty captions are
				// skipped.
				if (this.gv.Columns[a].Caption!="")
				{ 
					this.gv.Columns[a].Caption=this.gv.Columns[a].Caption.ToUpper();
				}
			}

		}
	}
}
