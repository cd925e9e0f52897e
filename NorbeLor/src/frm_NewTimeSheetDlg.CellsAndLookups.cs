using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using VelroZo;

namespace NorbeLor
{
	/// <summary>
	/// The helpers the timesheet's pieces call: cell values, rounding, date checks, the lookups opened from the grid,
	/// the entries a save writes and the dialog's size.
	/// </summary>
	public partial class frm_NewTimeSheetDlg : frm_Master
	{
		private int RowHandle;
		private int row;

		/// <summary>
		/// The text of a cell, "" when it holds nothing.
		/// </summary>
		private string GetCellValue(int intRow, GridColumn gcCol)
		{
			return Convert.ToString(gridView1.GetRowCellValue(intRow, gcCol)).Trim();
		}

		/// <summary>
		/// With RoundOffTSAmt "Yes" amounts round to whole units, otherwise to 2 decimal places.
		/// </summary>
		private double RoundOffCurrency(double dblAmt)
		{
			if (RelateSettings.RoundOffTSAmt == "Yes")
				return RelateFunctions.Round(dblAmt, 0);
			else
				return RelateFunctions.Round(dblAmt, 2);
		}

		/// <summary>
		/// True when the date lies in the current practice year.
		/// </summary>
		private bool IsCurrentYearDate(DateTime dtDate)
		{
			if (RelateFunctions.IsBlankDate(dtDate)) return true;
			return dtDate.Date >= RelateSettings.PracticeYearStart.Date && dtDate.Date <= RelateSettings.PracticeYearEnd.Date;
		}

		/// <summary>
		/// A day's time belongs to the batch it is entered in: a date outside the batch's start and end is refused with a
		/// message (a week's day column can fall outside a daily or part-week batch).
		/// </summary>
		private bool IsValidDateRange(DateTime dtDate)
		{
			if (dtDate.Date >= dtBatchStartDate.Date && dtDate.Date <= dtBatchEndDate.Date) return true;
			RelateMessage.MsgInformation("The date " + dtDate.ToString("d") + " is not within this batch (" + dtBatchStartDate.ToString("d") + " - " + dtBatchEndDate.ToString("d") + ")");
			return false;
		}

		/// <summary>
		/// Hands a key to the main program's bar buttons (open, delete, print) whose shortcut it is.
		/// </summary>
		private void InvokeShortCut(KeyEventArgs e)
		{
			foreach (DevExpress.XtraBars.BarButtonItem btn in new DevExpress.XtraBars.BarButtonItem[] { btn_Open, btn_Delete, btn_Print })
			{
				if (btn != null && btn.ItemShortcut != null && btn.ItemShortcut.Key != Keys.None && btn.ItemShortcut.Key == e.KeyData)
				{
					btn.PerformClick();
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Widens the dialog to show every visible column of the grid, within the screen.
		/// </summary>
		private void ResizeDialog()
		{
			int intWidth = 40;
			foreach (GridColumn gcCol in gridView1.Columns)
				if (gcCol.Visible) intWidth += gcCol.Width;
			intWidth = Math.Min(intWidth, Screen.PrimaryScreen.WorkingArea.Width);
			if (intWidth > ClientSize.Width) ClientSize = new System.Drawing.Size(intWidth, ClientSize.Height);
			// The form's own scaling to the screen font may have widened it past the screen.
			if (Width > Screen.PrimaryScreen.WorkingArea.Width) Width = Screen.PrimaryScreen.WorkingArea.Width;
		}

		/// <summary>
		/// The row left is saved when the practice saves timesheets row by row (SaveRow decides).
		/// </summary>
		private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			if (e.PrevFocusedRowHandle >= 0) SaveRow(e.PrevFocusedRowHandle);
		}

		/// <summary>
		/// The row's amount: its units, summed over its days in hours as getTotalUnits gives them, at its rate amount.
		/// </summary>
		private void CalculateTotalAnount(int intRow)
		{
			if (intRow < 0) return;
			double dblRate = 0;
			double.TryParse(GetCellValue(intRow, col_RateAmount), out dblRate);
			double dblAmount = RoundOffCurrency(getTotalUnits(intRow) * dblRate);
			gridView1.SetRowCellValue(intRow, col_Amount, dblAmount);
			gridView1.SetRowCellValue(intRow, col_NetAmount, dblAmount);
		}

		/// <summary>
		/// True when the row's units are entered by day (Mon to Sun) rather than in its Units column.
		/// </summary>
		private bool BoolMultyUnits(int intRow)
		{
			foreach (GridColumn gcDay in new GridColumn[] { col_Mon, col_Tue, col_Wed, col_Thu, col_Fri, col_Sat, col_Sun })
			{
				double dblUnits;
				if (double.TryParse(GetCellValue(intRow, gcDay), out dblUnits) && dblUnits != 0) return true;
			}
			return false;
		}

		/// <summary>
		/// The day column of a row that holds units, with those units and the day's date; null when none does.
		/// </summary>
		private GridColumn getUnit(int intRow, ref double dblUnits, ref DateTime dtTranDate)
		{
			foreach (GridColumn gcDay in new GridColumn[] { col_Mon, col_Tue, col_Wed, col_Thu, col_Fri, col_Sat, col_Sun })
			{
				double dblDay;
				if (double.TryParse(GetCellValue(intRow, gcDay), out dblDay) && dblDay != 0)
				{
					dblUnits = dblDay;
					dtTranDate = WeekDate(dtBatchStartDate, gcDay.Name);
					return gcDay;
				}
			}
			DateTime dtDate;
			if (DateTime.TryParse(GetCellValue(intRow, col_Date), out dtDate)) dtTranDate = dtDate;
			double.TryParse(GetCellValue(intRow, col_Units), out dblUnits);
			return null;
		}

		/// <summary>
		/// Expands a typed job or WIP code (strType "Job" or "WIP") to the one code that starts with it; "" when none or
		/// several do.
		/// </summary>
		private string AutoJobWIPCode(string strCode, string strType)
		{
			string strTable = strType == "Job" ? "Job" : "WIPAnalysis";
			if (strCode == "" || RelateFunctions.GetID(strTable, "Code", strCode) > 0) return strCode;
			DataTable dt = frm_StandNarrBrw.FillLookup("SELECT Code FROM " + strTable + " WHERE Code LIKE @Code",
				new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@Code", strCode + "%") });
			return dt.Rows.Count == 1 ? dt.Rows[0]["Code"].ToString() : "";
		}

		/// <summary>
		/// Opens the grid for entry once a staff member and batch are chosen, unless the time sheet is only viewed.
		/// </summary>
		private void AllowEditing()
		{
			grd_TimeSheet.Enabled = true;
			gridView1.OptionsBehavior.Editable = !boolViewMode && strAddEditMode != "ReadOnly";
		}

		/// <summary>
		/// The header of a new batch is editable, that of a saved one is not.
		/// </summary>
		private void SetAddEdit()
		{
			bool boolAdd = strAddEditMode == "Add";
			cmb_Staff.ReadOnly = !boolAdd;
			cmb_BatchName.ReadOnly = !boolAdd;
			boolViewMode = strAddEditMode == "ReadOnly";
		}

		#region Lookups from the grid
		private void OpenClient()
		{
			int intRow = gridView1.FocusedRowHandle;
			if (intRow < 0) return;
			frm_ClientLkpBrw objLookup = new frm_ClientLkpBrw();
			objLookup.boolShowProspectAlso = RelateSettings.PostProspectWIP == "Yes";
			if (objLookup.ShowDialog(this) == DialogResult.OK && objLookup.ClientCode.Trim() != "")
			{
				gridView1.SetRowCellValue(intRow, col_Client, objLookup.ClientCode);
				gridView1.SetRowCellValue(intRow, col_Name, RelateFunctions.GetDescFromCodeDescCombo(objLookup.ClientCodeAndName));
				boolControlChanged = true;
			}
			objLookup.Dispose();
		}

		private void OpenWIP()
		{
			int intRow = gridView1.FocusedRowHandle;
			if (intRow < 0) return;
			frm_WIPAnalCodeBrw objLookup = new frm_WIPAnalCodeBrw("Time", "", GetCellValue(intRow, col_Client) != "" ? "Chargeable" : "Non-Chargeable");
			if (objLookup.ShowDialog(this) == DialogResult.OK)
			{
				gridView1.SetRowCellValue(intRow, col_WIPDr, RelateFunctions.GetCodeFromCodeDescCombo(objLookup.CodeAndDescription));
				gridView1.SetRowCellValue(intRow, col_WIPDesc, RelateFunctions.GetDescFromCodeDescCombo(objLookup.CodeAndDescription));
				boolControlChanged = true;
			}
			objLookup.Dispose();
		}

		private void OpenActivity()
		{
			int intRow = gridView1.FocusedRowHandle;
			if (intRow < 0) return;
			frm_ActivityLkpBrw objLookup = new frm_ActivityLkpBrw();
			if (objLookup.ShowDialog(this) == DialogResult.OK)
			{
				gridView1.SetRowCellValue(intRow, col_Activity, objLookup.Code);
				boolControlChanged = true;
			}
			objLookup.Dispose();
		}
		#endregion

		/// <summary>
		/// Makes the entries a save writes (TimeValues): one for each day of a row that holds units, or one for a row's
		/// Units on its date. A row without a WIP code (or job, when time is posted by job), or with a day outside the
		/// batch, is refused.
		/// </summary>
		private bool PopulateDataObject()
		{
			TimeValues.Clear();
			int intBatchNo = GetBatchNumber(cmb_BatchName.Text.Trim());
			int intYear = GetYear(cmb_BatchName.Text.Trim());
			for (int intRow = 0; intRow < gridView1.RowCount; intRow++)
			{
				if (GetCellValue(intRow, col_ID) != "" && GetCellValue(intRow, col_ID) != "0") continue;
				double dblUnits = 0;
				DateTime dtDate = DateTime.MinValue;
				bool boolMulti = BoolMultyUnits(intRow);
				if (!boolMulti) getUnit(intRow, ref dblUnits, ref dtDate);
				if (!boolMulti && dblUnits == 0) continue;

				bool boolByJob = RelateVariables.RegistrationType == "Architects" || PostTimeByJob == "Yes";
				string strClient = GetCellValue(intRow, col_Client);
				string strJob = GetCellValue(intRow, col_Job);
				int intClientID = strClient == "" ? 0 : RelateFunctions.GetID("Client", "Code", strClient);
				int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", GetCellValue(intRow, col_WIPDr));
				// Time without a client is the staff member's own (non-chargeable) time; it still needs its WIP code, and
				// time posted by job its job.
				if (intWIPID <= 0 || (boolByJob && strJob == ""))
				{
					RelateMessage.MsgEnter(intWIPID <= 0 ? "WIP Analysis Code" : "Job Code");
					gridView1.FocusedRowHandle = intRow;
					gridView1.FocusedColumn = intWIPID <= 0 ? col_WIPDr : col_Job;
					return false;
				}
				foreach (GridColumn gcDay in boolMulti ? new GridColumn[] { col_Mon, col_Tue, col_Wed, col_Thu, col_Fri, col_Sat, col_Sun } : new GridColumn[] { null })
				{
					if (gcDay != null)
					{
						if (!double.TryParse(GetCellValue(intRow, gcDay), out dblUnits) || dblUnits == 0) continue;
						dtDate = WeekDate(dtBatchStartDate, gcDay.Name);
						if (!IsValidDateRange(dtDate)) return false;
					}
					TimeSheetData obj = new TimeSheetData();
					obj.Connection = RelateVariables.Conn;
					obj.RowIndex = intRow;
					obj.sYearFlag = strYearFlag;
					obj.StaffID = intStaffID;
					obj.LogonUser = RelateVariables.LogonUser == null ? intStaffID : RelateVariables.LogonUser.StaffID;
					obj.BatchID = intBatchNo;
					obj.YrPrefix = intYear;
					obj.BatchNo = cmb_BatchName.Text.Trim();
					obj.PostDate = cmb_DatePosted.Date;
					obj.BatchDate = cmb_BatchDate.Date;
					obj.RefNo = txt_RefNo.Text.Trim();
					obj.AccUnits = dblAccUnits;
					obj.TranDate = dtDate;
					obj.ClientID = intClientID;
					obj.JobID = strJob == "" ? 0 : RelateFunctions.GetJobID(intClientID, "Code", strJob);
					obj.CostID = RelateFunctions.GetID("CostCentre", "Code", GetCellValue(intRow, col_Cost));
					obj.WIPDrID = intWIPID;
					obj.WIPCrID = obj.IsWIPProductive(intWIPID) ? RelateSettings.ProdWIPControl : RelateSettings.NonProdWIPControl;
					obj.ActivityID = RelateFunctions.GetID("Activity", "Code", GetCellValue(intRow, col_Activity));
					obj.Units = dblUnits;
					obj.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblUnits);
					int intRate = 0;
					int.TryParse(GetCellValue(intRow, col_Rate), out intRate);
					double dblRate = 0;
					double.TryParse(GetCellValue(intRow, col_RateAmount), out dblRate);
					obj.RateID = intRate;
					obj.Rate = dblRate;
					obj.GrossAmount = RoundOffCurrency(obj.CostUnits * dblRate);
					obj.NetAmount = obj.GrossAmount;
					obj.Passed = GetCellValue(intRow, col_Pass) == "True" ? "Yes" : "No";
					obj.Narration = GetCellValue(intRow, col_Narration);
					TimeValues.Add(obj);
				}
			}
			return true;
		}
	}
}
