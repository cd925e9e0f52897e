using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorbeLor
{
	/// <summary>
	/// Lookup of the clients (Client with its Name), prospects too when boolShowProspectAlso is set: the chosen one's ID, code and "code name" text.
	/// </summary>
	public class frm_ClientLkpBrw : frm_Master
	{
		private DataGridView grd_Lookup;
		private Relate.Controls.RelateButton btn_OK;
		private Relate.Controls.RelateButton btn_Cancel;
		private int intClientID;
		private string strClientCode = "";
		public bool boolShowProspectAlso = false;

		public int ClientId
		{
			get { return intClientID; }
		}

		public string ClientCode
		{
			get { return strClientCode; }
		}

		public string ClientCodeAndName
		{
			get { return RelateFunctions.GetDescComboText("Client", "Code", "Name", intClientID); }
		}

		public frm_ClientLkpBrw()
		{
			InitializeComponent();
			Load += new EventHandler(frm_ClientLkpBrw_Load);
		}

		private void frm_ClientLkpBrw_Load(object sender, EventArgs e)
		{
			// Prospects are clients of type 'Prospect'; they are listed only when asked for.
			string strSQL = "SELECT C.ID, C.Code, N.Name FROM Client C LEFT JOIN Name N ON C.NameID = N.ID WHERE C.Code IS NOT NULL";
			if (!boolShowProspectAlso) strSQL += " AND (C.ClientType IS NULL OR C.ClientType <> 'Prospect')";
			grd_Lookup.DataSource = frm_StandNarrBrw.FillLookup(strSQL + " ORDER BY C.Code", null);
			grd_Lookup.Columns["ID"].Visible = false;
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			if (grd_Lookup.CurrentRow == null) return;
			intClientID = Convert.ToInt32(frm_StandNarrBrw.CurrentValue(grd_Lookup, "ID"));
			strClientCode = frm_StandNarrBrw.CurrentValue(grd_Lookup, "Code");
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			grd_Lookup = new DataGridView();
			btn_OK = new Relate.Controls.RelateButton();
			btn_Cancel = new Relate.Controls.RelateButton();
			frm_StandNarrBrw.LayoutLookup(this, grd_Lookup, btn_OK, btn_Cancel, "Clients", new EventHandler(btn_OK_Click));
			Name = "frm_ClientLkpBrw";
		}
	}
}
