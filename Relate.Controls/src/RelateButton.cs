/*
 * A DevExpress button that switches to the application's default look and feel once its control is
 * created.
 */
using DevExpress.XtraEditors;

namespace Relate.Controls
{
	public class RelateButton : DevExpress.XtraEditors.SimpleButton
	{
		public RelateButton()
		{
			InitializeComponent();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.LookAndFeel.UseDefaultLookAndFeel = true;
		}

		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
