using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorbeLor
{
	/// <summary>
	/// Lookup of the standard narratives (table StandardNarrative): the chosen one is handed back in Narrative.
	/// </summary>
	public class frm_StandNarrBrw : frm_Master
	{
		private DataGridView grd_Lookup;
		private Relate.Controls.RelateButton btn_OK;
		private Relate.Controls.RelateButton btn_Cancel;
		private string strNarrative = "";

		public string Narrative
		{
			get { return strNarrative; }
		}

		public frm_StandNarrBrw()
		{
			InitializeComponent();
			grd_Lookup.DataSource = FillLookup("SELECT Narrative FROM StandardNarrative ORDER BY Narrative", null);
		}

		/// <summary>
		/// Reads the lookup rows with the given SQL and parameters.
		/// </summary>
		internal static DataTable FillLookup(string strSQL, SqlParameter[] arrParams)
		{
			DataTable dt = new DataTable();
			using (SqlConnection sqlConn = new SqlConnection(RelateVariables.ConnectionString))
			{
				SqlDataAdapter dataCommand = new SqlDataAdapter(new SqlCommand(strSQL, sqlConn));
				if (arrParams != null) dataCommand.SelectCommand.Parameters.AddRange(arrParams);
				dataCommand.Fill(dt);
			}
			return dt;
		}

		/// <summary>
		/// The value of a column of the current row of a lookup grid, "" when no row is chosen.
		/// </summary>
		internal static string CurrentValue(DataGridView grd, string strColumn)
		{
			if (grd.CurrentRow == null || grd.CurrentRow.Index < 0) return "";
			return Convert.ToString(grd.CurrentRow.Cells[strColumn].Value);
		}

		/// <summary>
		/// Lays out a lookup form: the grid with OK and Cancel below it; a double-click on a row is OK.
		/// </summary>
		internal static void LayoutLookup(Form frm, DataGridView grd, Button btnOK, Button btnCancel, string strTitle, EventHandler okClick)
		{
			grd.Location = new System.Drawing.Point(8, 8);
			grd.Size = new System.Drawing.Size(420, 300);
			grd.ReadOnly = true;
			grd.AllowUserToAddRows = false;
			grd.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grd.MultiSelect = false;
			grd.DoubleClick += okClick;
			btnOK.Text = "OK";
			btnOK.Location = new System.Drawing.Point(272, 316);
			btnOK.Click += okClick;
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(352, 316);
			frm.AcceptButton = btnOK;
			frm.CancelButton = btnCancel;
			frm.ClientSize = new System.Drawing.Size(436, 348);
			frm.Controls.AddRange(new Control[] { grd, btnOK, btnCancel });
			frm.Text = strTitle;
			frm.StartPosition = FormStartPosition.CenterParent;
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			strNarrative = CurrentValue(grd_Lookup, "Narrative");
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			grd_Lookup = new DataGridView();
			btn_OK = new Relate.Controls.RelateButton();
			btn_Cancel = new Relate.Controls.RelateButton();
			LayoutLookup(this, grd_Lookup, btn_OK, btn_Cancel, "Standard Narratives", new EventHandler(btn_OK_Click));
			Name = "frm_StandNarrBrw";
		}
	}
}
