using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorbeLor
{
	/// <summary>
	/// Lookup of the WIP analysis codes (table WIPAnalysis) of a type ("Time"), a category ("" for any) and a chargeable kind ("Chargeable", "Non-Chargeable", "" for any): the chosen one's "code description" text.
	/// </summary>
	public class frm_WIPAnalCodeBrw : frm_Master
	{
		private DataGridView grd_Lookup;
		private Relate.Controls.RelateButton btn_OK;
		private Relate.Controls.RelateButton btn_Cancel;
		private int intWIPID;

		public string CodeAndDescription
		{
			get { return RelateFunctions.GetDescComboText("WIPAnalysis", "Code", "Description", intWIPID); }
		}

		public frm_WIPAnalCodeBrw(string strType, string strCategory, string strChargeable)
		{
			InitializeComponent();
			// The category is not a column of WIPAnalysis, so it does not narrow the list.
			string strSQL = "SELECT ID, Code, Description FROM WIPAnalysis WHERE 1 = 1";
			if (strType != "") strSQL += " AND Type = @Type";
			if (strChargeable != "") strSQL += " AND Chargeable = @Chargeable";
			grd_Lookup.DataSource = frm_StandNarrBrw.FillLookup(strSQL + " ORDER BY Code", new SqlParameter[] { new SqlParameter("@Type", strType), new SqlParameter("@Chargeable", strChargeable) });
			grd_Lookup.Columns["ID"].Visible = false;
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			if (grd_Lookup.CurrentRow == null) return;
			intWIPID = Convert.ToInt32(frm_StandNarrBrw.CurrentValue(grd_Lookup, "ID"));
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			grd_Lookup = new DataGridView();
			btn_OK = new Relate.Controls.RelateButton();
			btn_Cancel = new Relate.Controls.RelateButton();
			frm_StandNarrBrw.LayoutLookup(this, grd_Lookup, btn_OK, btn_Cancel, "WIP Analysis Codes", new EventHandler(btn_OK_Click));
			Name = "frm_WIPAnalCodeBrw";
		}
	}
}
