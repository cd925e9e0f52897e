/*
 * Lists the Activity rows in a grid built by frm_StandNarrBrw's helpers; OK copies the current
 * row's Code and Description into the read-only properties and sets DialogResult.OK.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorbeLor
{
	/// <summary>
	/// Lookup of the activities (table Activity): Code and Description of the chosen one.
	/// </summary>
	public class frm_ActivityLkpBrw : frm_Master
	{
		private DataGridView grd_Lookup;
		private Relate.Controls.RelateButton btn_OK;
		private Relate.Controls.RelateButton btn_Cancel;
		/// <summary>
		/// Both fields start empty, so a cancelled lookup leaves Code and Description as "".
		/// </summary>
		private string strCode = "";
		private string strDescription = "";

		public string Code
		{
			get { return strCode; }
		}

		public string Description
		{
			get { return strDescription; }
		}

		public frm_ActivityLkpBrw()
		{
			InitializeComponent();
			grd_Lookup.DataSource = frm_StandNarrBrw.FillLookup("SELECT Code, Description FROM Activity ORDER BY Code", null);
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			// Without a current row, OK does nothing and the form stays open.
			if (grd_Lookup.CurrentRow == null) return;
			strCode = frm_StandNarrBrw.CurrentValue(grd_Lookup, "Code");
			strDescription = frm_StandNarrBrw.CurrentValue(grd_Lookup, "Description");
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			grd_Lookup = new DataGridView();
			btn_OK = new Relate.Controls.RelateButton();
			btn_Cancel = new Relate.Controls.RelateButton();
			frm_StandNarrBrw.LayoutLookup(this, grd_Lookup, btn_OK, btn_Cancel, "Activities", new EventHandler(btn_OK_Click));
			Name = "frm_ActivityLkpBrw";
		}
	}
}
