/*
 * A DevExpress checked list box that uses the application's default look and feel.
 */
using DevExpress.XtraEditors;

namespace Relate.Controls
{
	public class RelateCheckList : CheckedListBoxControl
	{
		public RelateCheckList()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.LookAndFeel.UseDefaultLookAndFeel = true;
		}

   }
}
