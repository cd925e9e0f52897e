/*
 * Holds the dialog that edits one saved timesheet entry, filling its lookup lists and current
 * values in the constructor and its lookup combo texts on Load. Picking a rate fetches the rate
 * amount for the current client, job and WIP code. A new rate amount or unit count recalculates
 * the amount, and that amount becomes NetAmount. Label clicks and F3 open lookups that write back
 * into the editors. Read-only mode disables the editors and OK and turns the lookups into no-ops.
 */
using System;
using System.Windows.Forms;
using Relate.Controls;

namespace NorbeLor
{
	/// <summary>
	/// Edits one saved timesheet entry in full: its date, client, job, cost centre, WIP code, activity, units, rate,
	/// amount, passed flag, narration and start and finish times. The caller reads the edited values from the public
	/// controls once the dialog returns OK. Client, job, WIP code and activity open their lookups on F3, the rate and
	/// narration labels open the rate and standard narrative lookups.
	/// </summary>
	public class frm_TimeSheetEditDlg : frm_Master
	{
		#region CONTROLS
		/// <summary>
		/// Container for designer components, disposed together with the form in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public RelateDateEdit cmb_Date;
		public RelateLookUpCombo cmb_Client;
		public RelateLookUpCombo cmb_Job;
		public RelateLookUpCombo cmb_Cost;
		public RelateLookUpCombo cmb_WIP;
		public RelateLookUpCombo cmb_Activity;
		public RelateFloatEdit txt_Units;
		public RelateComboBox cmb_Rate;
		public RelateFloatEdit txt_RateAmount;
		public RelateFloatEdit txt_Amount;
		public RelateCheckEdit chk_Passed;
		public RelateMemoEdit red_Narration;
		public DevExpress.XtraEditors.DateEdit txt_Start;
		public DevExpress.XtraEditors.DateEdit txt_Finish;
		private RelateLabel lbl_Rate;
		private RelateLabel lbl_Narration;
		private Label lbl_Batch;
		private RelateButton btn_OK;
		private RelateButton btn_Cancel;
		#endregion

		/// <summary>
		/// Staff ID of the entry's WIP row, used for the rate list, the rate lookup and the rate
		/// amount query.
		/// </summary>
		private int intStaffID;
		/// <summary>
		/// Starts as the net amount passed in and is replaced by the computed amount each time
		/// CalculateAmount runs.
		/// </summary>
		private double dblNetAmount;
		/// <summary>
		/// When true, the editors and OK are disabled, and the label clicks and F3 return at once.
		/// </summary>
		private bool boolReadOnly;
		/// <summary>
		/// Batch start date; the rate list and the rate lookup dialog are both opened for this
		/// date.
		/// </summary>
		private DateTime dtBatchStart;
		private DateTime dtBatchEnd;
		/// <summary>
		/// Shared by the Load handler (job text) and the rate handler (rate amount); its connection
		/// is set in the constructor.
		/// </summary>
		private VelroZo.TimeSheetData objTime = new VelroZo.TimeSheetData();

		public double NetAmount
		{
			get { return dblNetAmount; }
		}

		/// <summary>
		/// intID: the entry's WIP row; dblBatchTot and dblCheckTot are the batch's totals (shown by the single-line
		/// dialog, not here); StartFinishTime "Yes" shows the start and finish times.
		/// </summary>
		public frm_TimeSheetEditDlg(int intID, DateTime dtTranDate, string strClientCode, string strJobCode, string strCostCode, string strWIPCode, string strActivityCode, double dblUnits, int intRate, double dblRateAmount, double dblAmount, double dblNet, bool boolPassed, string strNarration, string strBatchType, DateTime dtStart, DateTime dtEnd, double dblBatchTot, double dblCheckTot, bool mreadonly, DateTime dtStartTime, DateTime dtFinishTime, string StartFinishTime)
		{
			// Must run first, because every control used below is created there.
			InitializeComponent();
			objTime.Connection = RelateVariables.Conn;
			// The staff ID is read as a double and converted to int, which rounds to the nearest
			// whole number.
			intStaffID = Convert.ToInt32(RelateFunctions.GetDouble("WIP", "StaffID", intID));
			dtBatchStart = dtStart;
			dtBatchEnd = dtEnd;
			boolReadOnly = mreadonly;
			dblNetAmount = dblNet;

			// Clients with a null or empty code are left out of the list.
			RelateFunctions.PopulateDescLookUpCombo(cmb_Client, "Client", "Code", "Name", "WHERE (Code is not null and Code != '') ");
			RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
			RelateFunctions.PopulateDescLookUpCombo(cmb_Activity, "Activity");
			RelateFunctions.PopulateDescLookUpCombo(cmb_Cost, "CostCentre");
			// Only Time-type WIP codes are listed, each displayed as the code, four spaces and the
			// description; the F3 lookups write the same shape.
			RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time' order by code");
			// The lookup form is created only to fill the rate combo for this staff member and
			// batch start date, then disposed.
			frm_RateLookup objRate = new frm_RateLookup(intStaffID, dtStart);
			objRate.PouplateRateCombo(cmb_Rate);
			objRate.Dispose();

			cmb_Date.Date = dtTranDate;
			// The lookup combos clear their selection when they are first shown, so they take the entry's codes on Load.
			Load += (sender, e) =>
			{
				if (strClientCode != "") cmb_Client.Text = RelateFunctions.GetDescComboText("Client", "Code", "Name", strClientCode);
				cmb_Job.Text = objTime.GetJobString(strClientCode, strJobCode);
				cmb_Cost.Text = RelateFunctions.GetDescComboText("CostCentre", "Code", "Description", strCostCode);
				cmb_WIP.Text = RelateFunctions.GetDescComboText("WIPAnalysis", "Code", "Description", strWIPCode);
				cmb_Activity.Text = RelateFunctions.GetDescComboText("Activity", strActivityCode);
			};
			txt_Units.dblValue = dblUnits;
			// The saved rate number is used directly as the combo index, as lbl_Rate_Click also
			// does. The rate amount and amount are assigned after it, so if the rate handler runs
			// here, the passed-in values replace what it computed.
			cmb_Rate.SelectedIndex = intRate;
			txt_RateAmount.dblValue = dblRateAmount;
			txt_Amount.dblValue = dblAmount;
			chk_Passed.Checked = boolPassed;
			red_Narration.Text = strNarration;
			lbl_Batch.Text = strBatchType;
			// DateTime.MinValue stands for no recorded time and leaves the editor empty.
			if (dtStartTime != DateTime.MinValue) txt_Start.EditValue = dtStartTime;
			if (dtFinishTime != DateTime.MinValue) txt_Finish.EditValue = dtFinishTime;
			// Both time editors are shown only when the setting is exactly "Yes".
			txt_Start.Visible = txt_Finish.Visible = StartFinishTime == "Yes";

			// txt_Amount is absent because InitializeComponent makes it read-only anyway.
			foreach (Control ctl in new Control[] { cmb_Date, cmb_Client, cmb_Job, cmb_Cost, cmb_WIP, cmb_Activity, txt_Units, cmb_Rate, txt_RateAmount, chk_Passed, red_Narration })
				ctl.Enabled = !boolReadOnly;
			btn_OK.Enabled = !boolReadOnly;
		}

		/// <summary>
		/// Only the first character of the text is read: the rate number, 0 to 9.
		/// </summary>
		public int GetRateComboID(RelateComboBox RateCombo)
		{
			// Example: "3 Standard" gives 3; a first character that is not a digit makes
			// Convert.ToInt32 throw a FormatException.
			string strRateName = RateCombo.Text.Trim();
			if (strRateName == "")
				return 0;
			else
				return Convert.ToInt32(strRateName.Substring(0, 1));
		}

		/// <summary>
		/// The amount is the units (as time units) at the rate amount; the net amount follows it.
		/// </summary>
		private void CalculateAmount(object sender, EventArgs e)
		{
			// Units are first converted by GetTimeUnits for the configured unit type. If that
			// yields 1.5 and the rate amount is 120, the amount is 180.
			double dblAmount = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_Units.dblValue) * txt_RateAmount.dblValue;
			// A raw 180.456 becomes 180 when RoundOffTSAmt is "Yes", otherwise 180.46.
			txt_Amount.dblValue = RelateSettings.RoundOffTSAmt == "Yes" ? RelateFunctions.Round(dblAmount, 0) : RelateFunctions.Round(dblAmount, 2);
			dblNetAmount = txt_Amount.dblValue;
		}

		/// <summary>
		/// A chosen rate number takes the staff member's charge amount of that rate for the entry's client, WIP code and job.
		/// </summary>
		private void cmb_Rate_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the current date, client, job and WIP code from the editors, so the result
			// follows any edits made before the rate is chosen.
			objTime.StaffID = intStaffID;
			objTime.TranDate = cmb_Date.Date;
			objTime.RateID = GetRateComboID(cmb_Rate);
			objTime.ClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim());
			// The job is resolved within the chosen client, using only the code part of the job
			// text.
			objTime.JobID = RelateFunctions.GetJobID(objTime.ClientID, "Code", RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim()));
			objTime.WIPDrID = RelateFunctions.GetID("WIPAnalysis", "Code", RelateFunctions.GetCodeFromCodeDescCombo(cmb_WIP.Text.Trim()));
			// Setting the rate amount triggers CalculateAmount through EditValueChanged, so a rate
			// choice flows on to the amount and NetAmount.
			txt_RateAmount.dblValue = objTime.CalculateRateAmount(objTime.ClientID, objTime.WIPDrID, objTime.JobID, objTime.GetRateAmout(false));
		}

		private void lbl_Rate_Click(object sender, EventArgs e)
		{
			if (boolReadOnly) return;
			frm_RateLookup objDlg = new frm_RateLookup(intStaffID, dtBatchStart);
			if (objDlg.ShowDialog(this) == DialogResult.OK)
			{
				// Both amounts are zero when the chosen rate number is not set up for the staff
				// member. The index is then left unchanged.
				if (objDlg.RateAmount == 0 && objDlg.CostAmount == 0)
					RelateMessage.MsgInformation("Chargeout Rate No." + objDlg.Rate + " has not been defined for this staff");
				else
					cmb_Rate.SelectedIndex = Convert.ToInt32(objDlg.Rate);
			}
			objDlg.Dispose();
		}

		private void lbl_Narration_Click(object sender, EventArgs e)
		{
			if (boolReadOnly) return;
			frm_StandNarrBrw objDlg = new frm_StandNarrBrw();
			if (objDlg.ShowDialog(this) == DialogResult.OK)
				red_Narration.Text = objDlg.Narrative;
			objDlg.Dispose();
		}

		/// <summary>
		/// F3 opens the lookup of the combo it is pressed in.
		/// </summary>
		private void Lookup_KeyDown(object sender, KeyEventArgs e)
		{
			// Keys other than F3 pass through to the combo untouched.
			if (e.KeyCode != Keys.F3 || boolReadOnly) return;
			if (sender == cmb_Client)
			{
				frm_ClientLkpBrw objLookup = new frm_ClientLkpBrw();
				if (objLookup.ShowDialog(this) == DialogResult.OK) cmb_Client.Text = objLookup.ClientCodeAndName;
				objLookup.Dispose();
			}
			else if (sender == cmb_Job)
			{
				// The job lookup is limited to the client currently shown in the client combo.
				frm_JobLkpBrw objLookup = new frm_JobLkpBrw(RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim()));
				// A job is written back only when the lookup returned a real job ID.
				if (objLookup.ShowDialog(this) == DialogResult.OK && objLookup.JobId > 0) cmb_Job.Text = objLookup.JobCodeAndName;
				objLookup.Dispose();
			}
			else if (sender == cmb_Cost)
			{
				frm_CostCentreLkpBrw objLookup = new frm_CostCentreLkpBrw(false);
				if (objLookup.ShowDialog(this) == DialogResult.OK) cmb_Cost.Text = objLookup.CodeAndDescription;
				objLookup.Dispose();
			}
			else if (sender == cmb_WIP)
			{
				// The lookup is opened in Chargeable mode when a client is entered, and in
				// Non-Chargeable mode otherwise.
				frm_WIPAnalCodeBrw objLookup = new frm_WIPAnalCodeBrw("Time", "", cmb_Client.Text.Trim() != "" ? "Chargeable" : "Non-Chargeable");
				if (objLookup.ShowDialog(this) == DialogResult.OK) cmb_WIP.Text = objLookup.CodeAndDescription;
				objLookup.Dispose();
			}
			else if (sender == cmb_Activity)
			{
				frm_ActivityLkpBrw objLookup = new frm_ActivityLkpBrw();
				if (objLookup.ShowDialog(this) == DialogResult.OK) cmb_Activity.Text = objLookup.Code + "    " + objLookup.Description;
				objLookup.Dispose();
			}
			// Marks F3 as handled so the combo does not process it as well.
			e.Handled = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out thirteen caption and editor rows 25 pixels apart. For example, Finish (row 12)
		/// has its caption at y=336 and its editor at y=333, with the narration below at 360. Row 7
		/// uses lbl_Rate so its caption is clickable. The event handlers that drive the amount
		/// calculation and the lookups are attached at the end.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			cmb_Date = new RelateDateEdit();
			cmb_Client = new RelateLookUpCombo();
			cmb_Job = new RelateLookUpCombo();
			cmb_Cost = new RelateLookUpCombo();
			cmb_WIP = new RelateLookUpCombo();
			cmb_Activity = new RelateLookUpCombo();
			txt_Units = new RelateFloatEdit();
			cmb_Rate = new RelateComboBox();
			txt_RateAmount = new RelateFloatEdit();
			txt_Amount = new RelateFloatEdit();
			chk_Passed = new RelateCheckEdit();
			red_Narration = new RelateMemoEdit();
			txt_Start = new DevExpress.XtraEditors.DateEdit();
			txt_Finish = new DevExpress.XtraEditors.DateEdit();
			lbl_Rate = new RelateLabel();
			lbl_Narration = new RelateLabel();
			lbl_Batch = new Label();
			btn_OK = new RelateButton();
			btn_Cancel = new RelateButton();
			SuspendLayout();
			string[] arrCaptions = { "Date", "Client", "Job", "Cost Centre", "WIP Code", "Activity", "Units", "Rate", "Rate Amount", "Amount", "Passed", "Start", "Finish" };
			Control[] arrEditors = { cmb_Date, cmb_Client, cmb_Job, cmb_Cost, cmb_WIP, cmb_Activity, txt_Units, cmb_Rate, txt_RateAmount, txt_Amount, chk_Passed, txt_Start, txt_Finish };
			for (int i = 0; i < arrEditors.Length; i++)
			{
				Label lbl = i == 7 ? lbl_Rate : new Label();
				lbl.Text = arrCaptions[i];
				lbl.Location = new System.Drawing.Point(10, 36 + i * 25);
				lbl.Size = new System.Drawing.Size(96, 18);
				arrEditors[i].Location = new System.Drawing.Point(110, 33 + i * 25);
				arrEditors[i].Size = new System.Drawing.Size(260, 20);
				arrEditors[i].Name = new[] { "cmb_Date", "cmb_Client", "cmb_Job", "cmb_Cost", "cmb_WIP", "cmb_Activity", "txt_Units", "cmb_Rate", "txt_RateAmount", "txt_Amount", "chk_Passed", "txt_Start", "txt_Finish" }[i];
				Controls.Add(lbl);
				Controls.Add(arrEditors[i]);
			}
			lbl_Batch.Location = new System.Drawing.Point(10, 8);
			lbl_Batch.Size = new System.Drawing.Size(360, 18);
			lbl_Narration.Text = "Narration";
			lbl_Narration.Location = new System.Drawing.Point(10, 362);
			lbl_Narration.Size = new System.Drawing.Size(96, 18);
			red_Narration.Location = new System.Drawing.Point(110, 360);
			red_Narration.Size = new System.Drawing.Size(260, 56);
			btn_OK.Text = "OK";
			btn_OK.DialogResult = DialogResult.OK;
			btn_OK.Location = new System.Drawing.Point(214, 426);
			btn_Cancel.Text = "Cancel";
			btn_Cancel.DialogResult = DialogResult.Cancel;
			btn_Cancel.Location = new System.Drawing.Point(295, 426);
			txt_Amount.ReadOnly = true;
			foreach (RelateLookUpCombo cmb in new RelateLookUpCombo[] { cmb_Client, cmb_Job, cmb_Cost, cmb_WIP, cmb_Activity })
				cmb.KeyDown += new KeyEventHandler(Lookup_KeyDown);
			txt_Units.EditValueChanged += new EventHandler(CalculateAmount);
			txt_RateAmount.EditValueChanged += new EventHandler(CalculateAmount);
			cmb_Rate.SelectedIndexChanged += new EventHandler(cmb_Rate_SelectedIndexChanged);
			lbl_Rate.Click += new EventHandler(lbl_Rate_Click);
			lbl_Narration.Click += new EventHandler(lbl_Narration_Click);
			AcceptButton = btn_OK;
			CancelButton = btn_Cancel;
			ClientSize = new System.Drawing.Size(384, 460);
			Controls.AddRange(new Control[] { lbl_Batch, lbl_Narration, red_Narration, btn_OK, btn_Cancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Name = "frm_TimeSheetEditDlg";
			Text = "Edit Time Sheet Entry";
			ResumeLayout(false);
		}
	}
}
