/*
 * A DevExpress check box that uses the default look and feel and is set so it does not take focus.
 */
using DevExpress.XtraEditors;

namespace Relate.Controls
{
	public class RelateCheckEdit : DevExpress.XtraEditors.CheckEdit
	{
		public RelateCheckEdit()
		{
			InitializeComponent();
		}

		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
			this.Properties.AllowFocused = false;
		}
	}
}
