using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Relate.Controls;

namespace NorbeLor
{
	/// <summary>
	/// The charge-out rates (1 to 9) of a staff member in force on a date: from the staff member's own ChargeoutRates row,
	/// else from the row of the staff member's grade. The chosen rate number, its charge amount and its cost amount are
	/// handed back; PouplateRateCombo fills a rate combo whose item index is the rate number.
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

			string strSQL = "SELECT * FROM ChargeoutRates WHERE RefType = @RefType AND RefID = @RefID " +
				"AND (RateStartDate <= @DT OR RateStartDate IS NULL) AND (RateEndDate >= @DT OR RateEndDate IS NULL)";
			DataTable dt = frm_StandNarrBrw.FillLookup(strSQL, new SqlParameter[] { new SqlParameter("@RefType", "Staff"), new SqlParameter("@RefID", intStaffID), new SqlParameter("@DT", dtDate) });
			if (dt.Rows.Count == 0)
			{
				int intGradeID = RelateFunctions.GetIntFieldValue("Staff", "GradeID", "Where ID = " + intStaffID);
				dt = frm_StandNarrBrw.FillLookup(strSQL, new SqlParameter[] { new SqlParameter("@RefType", "Grade"), new SqlParameter("@RefID", intGradeID), new SqlParameter("@DT", dtDate) });
			}
			for (int intRate = 1; intRate <= 9; intRate++)
			{
				DataRow row = dtRates.NewRow();
				row["Rate"] = intRate.ToString();
				row["Description"] = RateValue(dt, "Desc" + intRate, "");
				row["RateAmount"] = Convert.ToDouble(RateValue(dt, "ChargeRate" + intRate, "0"));
				row["CostAmount"] = Convert.ToDouble(RateValue(dt, "CostRate" + intRate, "0"));
				dtRates.Rows.Add(row);
			}
			grd_Lookup.DataSource = dtRates;
		}

		/// <summary>
		/// A column of the rates row, strDefault when there is no row, no such column or no value.
		/// </summary>
		private static string RateValue(DataTable dt, string strColumn, string strDefault)
		{
			if (dt.Rows.Count == 0 || !dt.Columns.Contains(strColumn) || dt.Rows[0][strColumn] == DBNull.Value) return strDefault;
			string strValue = dt.Rows[0][strColumn].ToString().Trim();
			return strValue == "" ? strDefault : strValue;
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
