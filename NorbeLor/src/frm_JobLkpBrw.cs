/*
 * Lists jobs by code in a grid, limited to one client when a positive client ID is given, and on
 * OK keeps the focused row's ID for JobId and JobCodeAndName.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorbeLor
{
	/// <summary>
	/// Lookup of the jobs (table Job), of one client when a client ID is given: the chosen one's ID and "code name" text.
	/// </summary>
	public class frm_JobLkpBrw : frm_Master
	{
		private DataGridView grd_Lookup;
		private Relate.Controls.RelateButton btn_OK;
		private Relate.Controls.RelateButton btn_Cancel;
		private int intJobID;

		public int JobId
		{
			get { return intJobID; }
		}

		public string JobCodeAndName
		{
			get { return RelateFunctions.GetDescComboText("Job", "Code", "Name", intJobID); }
		}

		public frm_JobLkpBrw() : this(0)
		{
		}

		public frm_JobLkpBrw(int intClientID)
		{
			InitializeComponent();
			string strSQL = "SELECT ID, Code, Name FROM Job";
			// An ID of 0 or below, which the parameterless constructor passes, adds no WHERE
			// clause and lists every job; @ClientID is then passed but not used.
			if (intClientID > 0) strSQL += " WHERE ClientID = @ClientID";
			grd_Lookup.DataSource = frm_StandNarrBrw.FillLookup(strSQL + " ORDER BY Code", new SqlParameter[] { new SqlParameter("@ClientID", intClientID) });
			grd_Lookup.Columns["ID"].Visible = false;
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			// Without a current row, OK does nothing and the dialog stays open, so JobId stays 0.
			if (grd_Lookup.CurrentRow == null) return;
			intJobID = Convert.ToInt32(frm_StandNarrBrw.CurrentValue(grd_Lookup, "ID"));
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			grd_Lookup = new DataGridView();
			btn_OK = new Relate.Controls.RelateButton();
			btn_Cancel = new Relate.Controls.RelateButton();
			frm_StandNarrBrw.LayoutLookup(this, grd_Lookup, btn_OK, btn_Cancel, "Jobs", new EventHandler(btn_OK_Click));
			Name = "frm_JobLkpBrw";
		}
	}
}
