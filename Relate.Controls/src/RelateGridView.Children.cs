/*
 * Declares three event delegate types that pass only the sender, for fill-data and
 * reset-grid-settings notifications.
 */
using System.Windows.Forms;
using System.Resources;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;

namespace Relate.Controls
{
	// Delegates

	public delegate void FillDataEventHandler(object sender);
	public delegate void ResetGridSettingsChangedEventHandler(object sender);
	public delegate void ResetGridSettingsChangingEventHandler(object sender);

}
