using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Relate.Controls;

namespace NorbeLor
{
	/// <summary>
	/// The charge-out rates (1 to 9) of a staff member in force on a date, from the staff member's own row or, with
	/// UseGradeRate, the grade's (the set that applies on the date, as TimeSheetData charges them). The chosen rate
	/// number, its charge amount and its cost amount are handed back; PouplateRateCombo fills a rate combo whose item
	/// index is the rate number.
	/// </summary>
	public class frm_RateLookup : frm_Master
	{
		private DataGridView grd_Lookup;
		private Relate.Controls.RelateButton btn_OK;
		private Relate.Controls.RelateButton btn_Cancel;
		private DataTable dtRates = new DataTable();
		private string strRate = "";
		private double dblRateAmount;
		private double dblCostAmount;

		public string Rate
		{
			get { return strRate; }
		}

		public double RateAmount
		{
			get { return dblRateAmount; }
		}

		public double CostAmount
		{
			get { return dblCostAmount; }
		}

		public frm_RateLookup(int intStaffID, DateTime dtDate)
		{
			InitializeComponent();
			dtRates.Columns.Add("Rate");
			dtRates.Columns.Add("Description");
			dtRates.Columns.Add("RateAmount", typeof(double));
			dtRates.Columns.Add("CostAmount", typeof(double));

			VelroZo.TimeSheetData objRates = new VelroZo.TimeSheetData();
			objRates.Connection = RelateVariables.Conn;
			objRates.StaffID = intStaffID;
			objRates.TranDate = dtDate;
			objRates.SetRateSource();
			int intRefID = objRates.RateSource == "Grade" ? objRates.GradeID : intStaffID;
			DataTable dt = frm_StandNarrBrw.FillLookup("SELECT * FROM " + (objRates.RateSource == "Grade" ? "StaffGrade" : "Staff") + " WHERE ID = @ID",
				new SqlParameter[] { new SqlParameter("@ID", intRefID) });
			bool boolNewSet = dt.Rows.Count > 0 && dt.Rows[0]["RateDate"] != DBNull.Value && dtDate >= Convert.ToDateTime(dt.Rows[0]["RateDate"]);
			for (int intRate = 1; intRate <= 9; intRate++)
			{
				objRates.RateID = intRate;
				DataRow row = dtRates.NewRow();
				row["Rate"] = intRate.ToString();
				row["Description"] = dt.Rows.Count == 0 ? "" : dt.Rows[0]["Desc" + (boolNewSet ? "2" : "1") + intRate].ToString();
				row["RateAmount"] = objRates.GetRateAmout(false);
				row["CostAmount"] = objRates.GetCostRate();
				dtRates.Rows.Add(row);
			}
			grd_Lookup.DataSource = dtRates;
		}

		/// <summary>
		/// Fills the combo with "0" and the rates 1 to 9 ("n  description  amount"), so that an item's index is its rate number.
		/// </summary>
		public void PouplateRateCombo(RelateComboBox cmbRate)
		{
			cmbRate.Properties.Items.Clear();
			cmbRate.Properties.Items.Add("0");
			foreach (DataRow row in dtRates.Rows)
				cmbRate.Properties.Items.Add(row["Rate"] + "  " + row["Description"] + "  " + Convert.ToDouble(row["RateAmount"]).ToString("n"));
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			if (grd_Lookup.CurrentRow == null) return;
			strRate = frm_StandNarrBrw.CurrentValue(grd_Lookup, "Rate");
			dblRateAmount = Convert.ToDouble(grd_Lookup.CurrentRow.Cells["RateAmount"].Value);
			dblCostAmount = Convert.ToDouble(grd_Lookup.CurrentRow.Cells["CostAmount"].Value);
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			grd_Lookup = new DataGridView();
			btn_OK = new Relate.Controls.RelateButton();
			btn_Cancel = new Relate.Controls.RelateButton();
			frm_StandNarrBrw.LayoutLookup(this, grd_Lookup, btn_OK, btn_Cancel, "Charge-out Rates", new EventHandler(btn_OK_Click));
			Name = "frm_RateLookup";
		}
	}
}
