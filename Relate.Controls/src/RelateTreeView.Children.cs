/*
 * A TreeView that, while ExpandOnDoubleClick is false, keeps a double click from expanding nodes.
 * WndProc sets a flag when a left-button double click arrives, before the base control handles it.
 * The BeforeExpand handler cancels the next expansion and clears the flag. The DoubleClick handler
 * then collapses the selected node.
 */
#region using

	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;

#endregion

namespace Relate.Controls
{
#region RelateTreeView

	public class RelateTreeView : TreeView
	{
		#region Private&Protected
		/// <summary>
		/// Set to false by the constructor, so blocking expansion on double click is the default.
		/// </summary>
		private bool lbExpandOnDoubleClick;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Properties
			[Category("Relate"),
			Description("If set to false, TreeNode will " +
			 "not be expanded on double click event")]
			public bool ExpandOnDoubleClick
			{
				get { return lbExpandOnDoubleClick;  }
				set {lbExpandOnDoubleClick = value; }
			}
		#endregion
		
		#region Constructor
			public RelateTreeView()
			{
				InitializeComponent();
				this.Font = new Font("Tahoma", 8);
				lbExpandOnDoubleClick = false;
				this.DoubleClick +=new EventHandler(this.onDoubleClick);
				this.BeforeExpand += new TreeViewCancelEventHandler(this.OnBeforeExpand);
			}
		#endregion

		#region Methods

		
			protected void onDoubleClick(Object sender, EventArgs e)
			{
				// This prevents node expanding on doubleclick
				TreeNode ln_node = new TreeNode();
				// The new TreeNode on the previous line is replaced at once; only SelectedNode is
				// used, and it may be null when nothing is selected.
				ln_node = this.SelectedNode;
				if(ln_node!=null && !this.ExpandOnDoubleClick) ln_node.Collapse();
			}

			/// <summary>
			/// Cleared by WndProc on a double click and set back after one cancelled expansion, so
			/// only the expansion that follows that double click is blocked.
			/// </summary>
			private bool lbAllowExpand = true;
			protected void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
			{
				if(lbAllowExpand == false && !this.ExpandOnDoubleClick)
				{
					e.Cancel = true;
					lbAllowExpand = true;
				}
						
			}
	
	
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == 0x0203) //WM_LBUTTONDBLCLK
				{
					lbAllowExpand = false;
				}
				base.WndProc(ref m);
			}
		#endregion

		#region Dispose
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
		#endregion
		
		#region Code generated for Windows Container
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
#endregion
}
