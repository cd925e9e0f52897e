/*
 * Lets a user edit one saved time sheet line for a client, job, WIP analysis code, cost centre and
 * activity, with units per weekday, a rate and an amount. Load lays out the client and job fields
 * by registration type, fills the lookup combos, restores the saved codes as "code    description"
 * text, reads the header labels from the stored record, and then applies settings and access
 * rights to what is visible or editable. The lookup handlers open modal browse dialogs, write the
 * chosen item back into a combo, set boolControlChanged and refill the combo lists. ValidAllFields
 * runs an ordered series of checks and stops at the first failure, after a message and a focus
 * move. Unit edits recalculate the amount, so txt_Amount stays read-only and follows units times
 * rate.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using DevExpress.XtraTreeList.Nodes;
using Relate.Controls;

namespace NorbeLor
{
	public partial class frm_SingleLineTimeSheetEditDlg : frm_Master
	{
        /// <summary>
        /// Marks Up and Down arrow presses as handled, so the units editor never acts on them;
        /// every other key passes through unchanged.
        /// </summary>
        private void txt_Units_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                e.Handled = true;
        }

		/// <summary>
		/// Any text change in the cost centre combo counts as an edit. The load handler clears the
		/// flag as its last state change, so text it sets itself is not reported as a user change.
		/// </summary>
		private void cmb_Cost_TextChanged(object sender, System.EventArgs e)
		{	
			boolControlChanged = true;
		}
		/// <summary>
		/// Fills the read-only header labels from the stored record for intTimeSheetID, and sets
		/// intStaffID as it goes. If several rows come back, the last one wins; if none come back,
		/// the labels and intStaffID keep their current values.
		/// </summary>
		private void LoadData()
		{
			// This local TimeSheetData is a separate instance from the form's objTime field, and
			// it is used only for this fetch.
			VelroZo.TimeSheetData objTime = new VelroZo.TimeSheetData();
			DataTable objTab = new DataTable();
			// The connection and ID must both be set before FetchData, because the query depends
			// on them.
			objTime.Connection = RelateVariables.Conn ;
			objTime.ID = intTimeSheetID;
			objTab = objTime.FetchData();
            foreach (DataRow objRow in objTab.Rows)
            {
                // Each value is read through ToString and then parsed again. A database null
                // becomes an empty string, which Convert cannot parse.
                lbl_StaffName.Text = RelateFunctions.GetString("Staff", "Name", System.Convert.ToInt32(objRow["StaffID"].ToString()));
                intStaffID = System.Convert.ToInt32(objRow["StaffID"].ToString());
                // Format "d" is the current culture's short date pattern. ValidAllFields later
                // parses this label text back into a date with the same culture.
                lbl_DatePosted.Text = System.Convert.ToDateTime(objRow["PostDate"].ToString()).ToString("d");
                lbl_BatchDate.Text = System.Convert.ToDateTime(objRow["BatchDate"].ToString()).ToString("d");
                lbl_BatchName.Text = objRow["BatchNo"].ToString();
                // Format "n" uses the culture's group separator and decimal digits; under en-US,
                // 1234.5 shows as "1,234.50".
                lbl_AccUnits.Text = System.Convert.ToDouble(objRow["AccUnits"].ToString()).ToString("n");
                lbl_RefNo.Text = objRow["RefNo"].ToString();
            }
			objTab.Dispose();
		}
        /// <summary>
        /// The steps must run in this order. Layout and lists come first, then the saved codes are
        /// restored as combo text, then the header data and rate are loaded, then the settings and
        /// access rights hide or lock fields. The dirty flag is cleared only after all programmatic
        /// text changes, and the read-only lock and the amount recalculation run last.
        /// </summary>
        private void frm_SingleLineTimeSheetEditDlg_Load(object sender, System.EventArgs e)
        {
            // For Architects, the job field sits above the client field (y 152 against y 178) and
            // the client label and combo are made read-only. Because OpenClientLookup checks
            // lbl_Client.ReadOnly, the client browser never opens in that mode.
            if (RelateVariables.RegistrationType == "Architects")
            {
                this.lbl_Client.Location = new System.Drawing.Point(10, 178);
                this.cmb_Client.Location = new System.Drawing.Point(108, 178);
                this.lbl_Job.Location = new System.Drawing.Point(10, 152);
                this.cmb_Job.Location = new System.Drawing.Point(108, 152);
                lbl_Client.ReadOnly = true;
                cmb_Client.ReadOnly = true;

            }
            else
            {
                // For other registration types, the client field sits on top (y 18) and the job
                // field is below it (y 42).
                this.lbl_Job.Location = new System.Drawing.Point(14, 45);
                this.cmb_Job.Location = new System.Drawing.Point(112, 42);
                this.lbl_Client.Location = new System.Drawing.Point(14, 21);
                this.cmb_Client.Location = new System.Drawing.Point(112, 18);
            }
            strSQLComm = "SELECT DISTINCT TOP 10 W.ClientID, C.Code+ '    ' + N.Name as Description FROM Client C   ";
            strSQLComm += "Inner Join Name N ON C.NameID = N.ID ";
            strSQLComm += "Inner Join WIP W ON W.ClientID = C.ID order by W.ClientID";
            // Architects get an unfiltered job list. Other registration types instead get a client
            // list: any client with a non-empty code when PostProspectWIP is "Yes", otherwise only
            // rows whose ClientType is 'Client'.
            if (RelateVariables.RegistrationType == "Architects")
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
            else
            {
                if (RelateSettings.PostProspectWIP == "Yes")
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Client, "Client", "Code", "Name", "WHERE (Code is not null and Code != '') ");
                else
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Client, "Client", "Code", "Name", "Where ClientType = 'Client' ");
            }
            // An empty strClientCode means the line has no client, so the client combo stays
            // blank. That blank value then drives the non-chargeable branches below.
            if (strClientCode != "")
                cmb_Client.Text = RelateFunctions.GetDescComboText("Client", "Code", "Name", strClientCode);
            // A line with a client lists Chargeable time WIP codes, and a line without one lists
            // Non-Chargeable codes. OpenWIP and ValidAllFields apply the same rule.
            if (cmb_Client.Text.Trim() != "")
            {
                RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time'  and Chargeable = 'Chargeable' order by code ");
            }
            else
            {
                RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time'  and Chargeable = 'Non-Chargeable' order by code");
            }
            // The job list is first filled unfiltered. When a client is present, it is then
            // refilled with only that client's jobs, looked up by the ID that matches the client
            // combo text.
            RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
            RelateFunctions.PopulateDescLookUpCombo(cmb_Activity, "Activity");
            RelateFunctions.PopulateDescLookUpCombo(cmb_Cost, "CostCentre");
            if (cmb_Client.Text.Trim() != "")
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim()).ToString());
            // A read-only job combo is unlocked just long enough to take its text and is then
            // relocked, so it keeps its read-only state.
            if (cmb_Job.ReadOnly)
            {
                cmb_Job.ReadOnly = false;
                cmb_Job.Text = objTime.GetJobString(strClientCode, strJobCode);
                cmb_Job.ReadOnly = true;
            }
            else
                cmb_Job.Text = objTime.GetJobString(strClientCode, strJobCode);
            // Each saved code is turned back into the combo's display text by looking up its
            // description in the named table.
            cmb_Cost.Text = RelateFunctions.GetDescComboText("CostCentre", "Code", "Description", strCostCode);
            cmb_WIP.Text = RelateFunctions.GetDescComboText("WIPAnalysis", "Code", "Description", strWIPCode);
            cmb_Activity.Text = RelateFunctions.GetDescComboText("Activity", strActivityCode);
            // objTime must have a connection before GetWIPAllocAmount reads the allocated amount
            // for this time sheet into dblAllocAmount.
            objTime.Connection = RelateVariables.Conn;
            LoadData();
            dblAllocAmount = objTime.GetWIPAllocAmount(intTimeSheetID);
            DisableControls();
            // The amount is never typed in. It is derived from the units and the rate by
            // CalculateTotalAnount.
            txt_Amount.ReadOnly = true;
            PopulateRate();

            // When activities are switched off in settings, the activity field is hidden, and
            // validation then skips it because its text stays empty.
            if (RelateSettings.UseActivity == "No")
            {
                lbl_Activity.Visible = false;
                cmb_Activity.Visible = false;
            }

            // Users without the right to see chargeout rates lose the rate and amount fields. The
            // Passed checkbox and its label move up to y 204 and 208 to fill the gap.
            if (!RelateFunctions.GetAccessRight("", "", "Display Chargeout Rates"))
            {
                lbl_RateAmt.Visible = false;
                txt_RateAmount.Visible = false;
                lbl_Amount.Visible = false;
                txt_Amount.Visible = false;
                chk_Passed.Top = 204;
                lbl_Pass.Top = 208;
            }
            if (!RelateFunctions.GetAccessRight("", "", "Pass Time Sheets"))
            {
                chk_Passed.Visible = false;
                lbl_Pass.Visible = false;                
            }

            // Only when both a client and a job are shown, the job's own cost centre is looked up,
            // with the default cost centre used if the job has none (ID 0). It fills the combo
            // only when the combo is still empty, so a saved cost centre takes precedence.
            if (cmb_Job.Text.Trim() != "" && cmb_Client.Text.Trim() != "")
            {
                int intClientID = RelateFunctions.GetID("Client", "Code", RelateFunctions.GetCodeFromCodeDescCombo(cmb_Client.Text.Trim()));
                int intJobID = RelateFunctions.GetJobID(intClientID, "Code", RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim()));
                int intCostCentreID = RelateFunctions.GetIntFieldValue("Job", "CostCentreID", "Where id = " + intJobID.ToString());
                if (intCostCentreID == 0)
                    intCostCentreID = RelateSettings.DefaultCostCentreID;
                if (cmb_Cost.Text == "")
                    cmb_Cost.Text = RelateFunctions.GetString("CostCentre", "Code", intCostCentreID) + "    " + RelateFunctions.GetString("CostCentre", "Description", intCostCentreID);
                cmb_Cost.Visible = true;
            }

            if (RelateSettings.UseCostCentre == "Yes")
            {
                RelateFunctions.MakeEnabled(cmb_Cost, true);
                RelateFunctions.MakeEnabled(lbl_Cost, true);
            }
            else
            {
                RelateFunctions.MakeReadOnly(cmb_Cost, true);
                RelateFunctions.MakeReadOnly(lbl_Cost, true);
            }

            // With this setting on and no client (non-chargeable time), the rate and amount are
            // forced to 0 and locked. This runs after PopulateRate, so it overrides whatever rate
            // that call set.
            if (RelateSettings.SetDefNonChTimeValueToZero == "Yes")
            {
                if (cmb_Client.Text.Trim() == "")
                {
                    cmb_Rate.Text = "0";
                    txt_RateAmount.dblValue = 0;
                    txt_Amount.dblValue = 0;
                    txt_RateAmount.ReadOnly = true;
                    cmb_Rate.ReadOnly = true;
                    lbl_Rate.ReadOnly = true;
                }
            }

            // Clearing the flag here discards the changes raised by the combo and text assignments
            // above, so the form starts out unchanged.
            boolControlChanged = false;

            // In read-only mode, every input and lookup label is locked and OK is disabled, so the
            // line can be viewed but not saved from this dialog.
            if (ReadOnly)
            {
                cmb_Client.ReadOnly = true;
                cmb_Job.ReadOnly = true;
                cmb_Cost.ReadOnly = true;
                cmb_WIP.ReadOnly = true;
                cmb_Activity.ReadOnly = true;
                txt_UnitsMon.ReadOnly = true;
                txt_RateAmount.ReadOnly = true;
                txt_Amount.ReadOnly = true;
                chk_Passed.Enabled = false;
                cmb_Rate.ReadOnly = true;
                red_Narration.ReadOnly = true;
                lbl_Client.ReadOnly = true;
                lbl_Job.ReadOnly = true;
                lbl_Cost.ReadOnly = true;
                lbl_WIP.ReadOnly = true;
                lbl_Activity.ReadOnly = true;
                lbl_Narration.ReadOnly = true;
                lbl_Rate.ReadOnly = true;
                btn_OK.Enabled = false;
            }

            // Run last, so the amount reflects the final units and the rate after any zeroing
            // above.
            CalculateTotalAnount();
        }
		/// <summary>
		/// Opens the client browser and, on OK with a non-empty code, fills the client combo and
		/// replaces the job with that client's default job. The job list and client list are
		/// refilled after the dialog whether or not OK was pressed.
		/// </summary>
		private void OpenClient()
		{
			frm_ClientLkpBrw objLookup = new frm_ClientLkpBrw();
            // The browser includes prospects only when PostProspectWIP is "Yes", which matches the
            // client list filter used on load.
            if (RelateSettings.PostProspectWIP == "Yes")
                objLookup.boolShowProspectAlso = true;
            else
                objLookup.boolShowProspectAlso = false;
			if (objLookup.ShowDialog(this) == DialogResult.OK)
			{
				if (objLookup.ClientCode.Trim() != "")
				{													
                    cmb_Client.Text = objLookup.ClientCodeAndName;

                    // This local strJobCode hides the form's field of the same name, so the field
                    // used on load is left unchanged. The default job code for the client ID is
                    // turned into display text before it is assigned.
                    string strJobCode = objTime.GetDefaultJobCode(objLookup.ClientId);
                    strJobCode = objTime.GetJobString(objLookup.ClientCode, strJobCode);
                    cmb_Job.Text = strJobCode;
					boolControlChanged = true;
				}
			}
			// The dialog is disposed only after its result properties have been read.
			objLookup.Dispose();

            // The job list is narrowed to the client now shown, which may be the newly chosen
            // client.
            if (cmb_Client.Text.Trim() != "")
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim()).ToString());
            if (RelateSettings.PostProspectWIP == "Yes")
                RelateFunctions.PopulateDescLookUpCombo(cmb_Client, "Client", "Code", "Name", "WHERE (Code is not null and Code != '') ");
            else
                RelateFunctions.PopulateDescLookUpCombo(cmb_Client, "Client", "Code", "Name", "Where ClientType = 'Client' ");
		}

		/// <summary>
		/// Opens the job browser, limited to the current client's ID except for Architects, where
		/// jobs are not tied to the client field. A JobId of 0 or less after OK means no job was
		/// picked, so the combo and flag stay as they were.
		/// </summary>
		private void OpenJob()
		{
            frm_JobLkpBrw objLookup;
            if (RelateVariables.RegistrationType == "Architects")
            {
                objLookup = new frm_JobLkpBrw();
            }
            else
            {
                objLookup = new frm_JobLkpBrw(RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim()));
            }
			if (objLookup.ShowDialog(this) == DialogResult.OK)
			{
				if (objLookup.JobId > 0)
				{
					cmb_Job.Text = objLookup.JobCodeAndName.ToString();					
					boolControlChanged = true;
				}
			}
			objLookup.Dispose();

            // The job list is refilled only when a client is present. Architects get the
            // unfiltered list, and everyone else gets the current client's jobs.
            if (RelateVariables.RegistrationType == "Architects")
            {
                if (cmb_Client.Text.Trim() != "")
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
            }
            else
            {
                if (cmb_Client.Text.Trim() != "")
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim()).ToString());
            }
		}
		/// <summary>
		/// Opens the WIP analysis browser limited to Time codes, Chargeable when a client is
		/// present and Non-Chargeable otherwise, with no category filter. The combo list is then
		/// refilled with the same split used on load.
		/// </summary>
		private void OpenWIP()
		{
			string strAnalysingType="";
			string strAnalysingCategory="";
			string strChargeableType="";

            if (cmb_Client.Text.Trim() != "")
			{
				strAnalysingType="Time";
				strAnalysingCategory="";
				strChargeableType="Chargeable";				
			}
			else
			{
				strAnalysingType="Time";
				strAnalysingCategory="";
				strChargeableType="Non-Chargeable";				
			}
			frm_WIPAnalCodeBrw objLookup = new frm_WIPAnalCodeBrw(strAnalysingType,strAnalysingCategory,strChargeableType);
			if (objLookup.ShowDialog(this) == DialogResult.OK)
			{
                cmb_WIP.Text = objLookup.CodeAndDescription.ToString();               
				boolControlChanged = true;
			}
			objLookup.Dispose();
            if (cmb_Client.Text.Trim() != "")
			{
				RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time'  and Chargeable = 'Chargeable' order by code");
			}
			else
			{
				RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time'  and Chargeable = 'Non-Chargeable' order by code");
			}
		}
		/// <summary>
		/// Does nothing while the cost centre combo is read-only, for example when cost centres are
		/// off or the form is in read-only mode. The browser starts at the current combo text, and
		/// boolControlChanged is not set here.
		/// </summary>
		private void OpenCostCentreLookUp()
		{
			if (cmb_Cost.ReadOnly == true)
				return;
			frm_CostCentreLkpBrw objLookup = new frm_CostCentreLkpBrw(false);
			objLookup.Code = cmb_Cost.Text;
			if (objLookup.ShowDialog(this) == DialogResult.OK) 
			{
				cmb_Cost.Text = objLookup.CodeAndDescription;
			}
			objLookup.Dispose();
		}
		/// <summary>
		/// Builds the combo text as code plus four spaces plus description, which is the format the
		/// code lookups expect. The activity list is refilled after the dialog whatever its result.
		/// </summary>
		private void OpenActivity()
		{
			frm_ActivityLkpBrw objLookup = new frm_ActivityLkpBrw();
			if (objLookup.ShowDialog(this) == DialogResult.OK)
			{
				cmb_Activity.Text = objLookup.Code.ToString() + "    "+ objLookup.Description.ToString() ;
				boolControlChanged = true;
			}
			objLookup.Dispose();
            RelateFunctions.PopulateDescLookUpCombo(cmb_Activity, "Activity");
		}

		/// <summary>
		/// Each lookup handler opens its browser only while the matching label is editable. Locking
		/// a label is therefore how load and read-only mode turn off that lookup.
		/// </summary>
		private void OpenClientLookup(object sender, System.EventArgs e)
		{
			if (lbl_Client.ReadOnly == false)
				OpenClient();
		}
		private void OpenJobLookup(object sender, System.EventArgs e)
		{
			if (lbl_Job.ReadOnly == false)
				OpenJob();
		}
		private void OpenWIPLookup(object sender, System.EventArgs e)
		{
			if (lbl_WIP.ReadOnly == false)						
				OpenWIP();
		}
		private void OpenActivityLookup(object sender, System.EventArgs e)
		{
			if (lbl_Activity.ReadOnly == false)
				OpenActivity();
		}

		/// <summary>
		/// Returns true only when every check passes. At the first failure it shows a message,
		/// focuses the offending control and returns false. The checks run in this order: rate and
		/// amount present, prior-year lock, client, job, cost centre, WIP code, WIP status,
		/// activity, the units for each day, total units, amount consistency, rate sign, and
		/// finally the job and client WIP limits.
		/// </summary>
		private bool ValidAllFields()
		{
			int intID = 0;
			int intClientID=0;
			string strJobCode="";
			VelroZo.PostingStatus objStatus = new VelroZo.PostingStatus();

			if (txt_RateAmount.Text.Trim() == "")
			{
				RelateMessage.MsgEnter("Rate Amount");
				RelateFunctions.SetFocus(txt_RateAmount);
				return false;
			}
			else if (txt_Amount.Text.Trim() == "")
			{
				RelateMessage.MsgEnter("Amount");
				RelateFunctions.SetFocus(txt_Amount);
				return false;
			}			
			else
			{
                // The prior-year lock applies only to batch periods other than "None" and "Daily".
                // A post date before the practice year start stops everyone except super users.
                if (RelateSettings.BatchPeriod != "None" && RelateSettings.BatchPeriod != "Daily")
                {
                    DateTime dtPracYearStart = RelateSettings.PracticeYearStart;
                    DateTime dtPostDate = System.Convert.ToDateTime(lbl_DatePosted.Text.Trim());
                    if (dtPostDate < dtPracYearStart)
                    {
                        if (!RelateVariables.SuperUser)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                            return false;
                        }
                    }
                }

                if (cmb_Client.Text.Trim() != "")
				{
					// Combo text in "code    name" form is resolved to an ID, and a result of 0 or
					// less means no such client.
					intID= RelateFunctions.GetCodeDescID("Client","Code","Name",cmb_Client.Text.Trim());
					if (intID <= 0)
					{
						RelateMessage.MsgInformation("This Client has not been set up");
						RelateFunctions.SetFocus(cmb_Client);
						return false;
					}
					intClientID = intID;
					objStatus.Connection= RelateVariables.Conn;
					// Status "D" blocks posting outright. Status "W" warns and lets the user
					// continue or cancel, and any other status passes.
					string strStatus = objStatus.GetClientStatus(intClientID);
                    if (strStatus == "D")
                    {
                        RelateMessage.MsgInformation("The status of this Client is set as '" + objStatus.Description + "'\n by " + objStatus.LastChangedByName + " on " + objStatus.LastChangedOn.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern) + ".\n Time Sheets cannot be posted for this Client.");
                        RelateFunctions.SetFocus(cmb_Client);
                        return false;
                    }
                    else if (strStatus == "W")
					{
						if (RelateMessage.MsgConfirmation("The status of this Client is set as '"+objStatus.Description+"'\n by "+objStatus.LastChangedByName+" on "+objStatus.LastChangedOn.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern)+"'. \n Are you sure you want to continue?") == DialogResult.No)
						{
							RelateFunctions.SetFocus(cmb_Client);
							return false;
						}
					}
					// A line with a client must also have a job.
					if (cmb_Job.Text.Trim() == "")
					{
						RelateMessage.MsgEnter("Job");
						RelateFunctions.SetFocus(cmb_Job);
						return false;
					}
				}
				// With no client, intClientID is still 0, so the job is looked up with client 0.
				// When cost centres are in use, a job without a client is rejected and the user is
				// asked for a client.
				if (cmb_Job.Text.Trim() != "")
				{
					strJobCode= RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
					intID = RelateFunctions.GetJobID(intClientID,"Code",strJobCode);
					if (intID <= 0)
					{
						RelateMessage.MsgInformation("This Job has not been set up");
						RelateFunctions.SetFocus(cmb_Job);
						return false;
					}
					if (cmb_Client.Text.Trim() == "")
					{
                        if (RelateSettings.UseCostCentre == "Yes")
                        {
                            RelateMessage.MsgEnter("Client");
                            RelateFunctions.SetFocus(cmb_Client);
                            return false;
                        }
					}
					// Job status follows the same rule as client status: "D" blocks and "W" asks
					// for confirmation.
					VelroZo.PostingStatus objPosting = new VelroZo.PostingStatus();
					objPosting.Connection= RelateVariables.Conn;
					string strStatus = objPosting.GetJobStatus(RelateFunctions.GetJobID(intClientID,"Code",strJobCode));
                    if (strStatus == "D")
                    {
                        RelateMessage.MsgInformation("The status of this Job is set as '" + objPosting.Description + "'\n by " + objPosting.LastChangedByName + " on " + objPosting.LastChangedOn.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern) + ".\n Time Sheets cannot be posted for this Job.");
                        RelateFunctions.SetFocus(cmb_Job);
                        return false;
                    }
                    else if (strStatus == "W")
					{
						if (RelateMessage.MsgConfirmation("The status of this Job is set as '"+objPosting.Description+"'\n by "+objPosting.LastChangedByName+" on "+objPosting.LastChangedOn.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern)+"'. \n Are you sure you want to continue?") == DialogResult.No)
						{
							RelateFunctions.SetFocus(cmb_Job);
							return false;
						}
					}
				}
				// A cost centre is required only when cost centres are in use. A non-empty value
				// is always checked to exist.
				if (cmb_Cost.Text.Trim() == "")
				{
                    if (RelateSettings.UseCostCentre == "Yes")
                    {
                        RelateMessage.MsgEnter("Cost Centre Code");
                        RelateFunctions.SetFocus(cmb_Cost);
                        return false;
                    }
				}
				if (cmb_Cost.Text.Trim() != "")
				{
					intID = RelateFunctions.GetCodeDescID("CostCentre",cmb_Cost.Text.Trim());
					if (intID <= 0)
					{
						RelateMessage.MsgInformation("This Cost Centre code has not been set up");
						RelateFunctions.SetFocus(cmb_Cost);
						return false;
					}
				}
				// A WIP code is required. Its chargeable type must match the client rule, which is
				// Chargeable with a client and Non-Chargeable without one.
				if (cmb_WIP.Text.Trim() != "")
				{
					intID = RelateFunctions.GetCodeDescID("WIPAnalysis",cmb_WIP.Text.Trim());
					if (intID <= 0)
					{
						RelateMessage.MsgInformation("This WIP has not been set up");
						RelateFunctions.SetFocus(cmb_WIP);
						return false;
					}
					if (cmb_Client.Text.Trim() != "")
					{
						if (objTime.IsWIPChargeableTime(RelateFunctions.GetCodeFromCodeDescCombo(cmb_WIP.Text.Trim()), true) == false)
						{
							RelateMessage.MsgInformation("WIP Analysis code must be of type \"Chargeable Time\"");
							RelateFunctions.SetFocus(cmb_WIP);
							return false;
						}
					}
                    else
                    {
                        if (objTime.IsWIPChargeableTime(RelateFunctions.GetCodeFromCodeDescCombo(cmb_WIP.Text.Trim()),false) == false)
                        {
                            RelateMessage.MsgInformation("WIP Analysis code must be of type \"Non-Chargeable Time\"");
                            RelateFunctions.SetFocus(cmb_WIP);
                            return false;
                        }
                    }
					// A limit of 0 means no limit. For example, a limit of 500 against an amount
					// of 600 is rejected, while 500 against 500 passes.
					double dblLimit = objTime.GetWIPLimit(RelateFunctions.GetCodeFromCodeDescCombo(cmb_WIP.Text.Trim()));
					if (dblLimit != 0)
					{
						if (dblLimit < txt_Amount.dblValue)
						{
							RelateMessage.MsgInformation("Amount exceeds maximum limit for WIP analysis code");
							RelateFunctions.SetFocus(cmb_WIP);
							return false;
						}
					}
				}
				else
				{
					RelateMessage.MsgEnter("WIP Analysis Code");
					RelateFunctions.SetFocus(cmb_WIP);
					return false;
				}
				// The WIP status check returns false for a closed code, which blocks the line.
				intID= RelateFunctions.GetCodeDescID("WIPAnalysis",cmb_WIP.Text.Trim());
				objStatus.Connection = RelateVariables.Conn;
				bool blnStatus = objStatus.GetWIPStatus(intID);
				if (blnStatus == false)
				{
					RelateMessage.MsgInformation("The status of this WIP Code is set as 'Closed' ");
					RelateFunctions.SetFocus(cmb_WIP);
					return false;
				}
				else
				{
					if (cmb_Activity.Text.Trim() != "")
					{						
						intID = RelateFunctions.GetCodeDescID("Activity", cmb_Activity.Text.Trim());
						if (intID <= 0)
						{
							RelateMessage.MsgInformation("This Activity has not been set up");
							RelateFunctions.SetFocus(cmb_Activity);
							return false;
						}
					}

					// Each day's units are checked against the configured time unit type in order
					// from Monday to Sunday, and the first invalid day gets the focus.
					if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsMon.dblValue))
					{
						RelateMessage.MsgInvalid("Monday Time Unit");
						RelateFunctions.SetFocus(txt_UnitsMon);
						return false;
					}
					else if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsTue.dblValue))
					{
						RelateMessage.MsgInvalid("Tuesday Time Unit");
						RelateFunctions.SetFocus(txt_UnitsTue);
						return false;
					}
					else if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsWed.dblValue))
					{
						RelateMessage.MsgInvalid("Wedness Time Unit");
						RelateFunctions.SetFocus(txt_UnitsWed);
						return false;
					}
					else if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsThu.dblValue))
					{
						RelateMessage.MsgInvalid("Thrusday Time Unit");
						RelateFunctions.SetFocus(txt_UnitsThu);
						return false;
					}
					else if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsFri.dblValue))
					{
						RelateMessage.MsgInvalid("Friday Time Unit");
						RelateFunctions.SetFocus(txt_UnitsFri);
						return false;
					}
					else if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsSat.dblValue))
					{
						RelateMessage.MsgInvalid("Saturday Time Unit");
						RelateFunctions.SetFocus(txt_UnitsSat);
						return false;
					}
					else if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, txt_UnitsSun.dblValue))
					{
						RelateMessage.MsgInvalid("Sunday Time Unit");
						RelateFunctions.SetFocus(txt_UnitsSun);
						return false;
					}
					double dblTotalInUnits = getTotalUnits(System.Convert.ToDouble(txt_UnitsMon.Text), System.Convert.ToDouble(txt_UnitsTue.Text), System.Convert.ToDouble(txt_UnitsWed.Text),
						System.Convert.ToDouble(txt_UnitsThu.Text), System.Convert.ToDouble(txt_UnitsFri.Text), System.Convert.ToDouble(txt_UnitsSat.Text),
						System.Convert.ToDouble(txt_UnitsSun.Text));
					// A line needs some time. A total of 0 across all seven days is rejected
					// before any amount checks run.
					if (dblTotalInUnits == 0)
					{
						RelateMessage.MsgEnter("Units");
						RelateFunctions.SetFocus(txt_UnitsMon);
						return false;
					}
					else if (dblTotalInUnits != 0 && txt_RateAmount.dblValue != 0 && txt_Amount.dblValue == 0)
					{
						RelateMessage.MsgInformation("Amount must be greater than zero");
						RelateFunctions.SetFocus(txt_Amount);
						return false;
					}
					else if (RoundOffCurrency(GetTotalAnount()) != RoundOffCurrency(txt_Amount.dblValue))
					{
						RelateMessage.MsgInformation("Time Units multiplied by Rate must be equal to the Amount");
						RelateFunctions.SetFocus(txt_Amount);
						return false;
					}
					else if (txt_RateAmount.dblValue < 0)
					{
						RelateMessage.MsgInformation("Rate Amount must be greater than or equal to zero");
						RelateFunctions.SetFocus(cmb_Rate);
						return false;
					}
					else
					{
						// The WIP limit checks run only for passed lines with a client and a
						// positive amount. dblCurAmount is the increase over the previously saved
						// amount; for example, an old amount of 200 and a new one of 350 give 150.
						// If either check returns false, validation stops without a message of its
						// own here.
						if (cmb_Client.Text.Trim() != "" && chk_Passed.Checked && txt_Amount.dblValue > 0)
						{
							int intJobID = RelateFunctions.GetJobID(intClientID, "Code", strJobCode);
							int intBatchNo = GetBatchNumber(lbl_BatchName.Text.Trim());
							double dblOtherAmount = RelateFunctions.GetPrevSavedJobWIPAmount(intClientID, intJobID, intBatchNo, "Time");
							double dblCurAmount = txt_Amount.dblValue - dblOldAmount;
							if (RelateFunctions.CheckJobWIPLimit(intClientID, intJobID, txt_Amount.dblValue, dblOtherAmount, dblCurAmount, "Time") == false)
							{
								return false;
							}
							if (RelateFunctions.CheckClientWIPLimit(intClientID, txt_Amount.dblValue, dblOtherAmount, "Time") == false)
							{
								return false;
							}
						}
						return true;
					}
				}
			}
		}
		/// <summary>
		/// Checks the typed text of whichever of the four lookup combos raised the event against
		/// that combo's list. On failure it shows a message, refocuses the combo and keeps the form
		/// marked as changed. Any other sender, including the cost centre combo, returns true.
		/// </summary>
		private bool IsValidCombo(object sender , System.EventArgs e)
		{
			if (sender == cmb_Job)
			{
				if (!RelateFunctions.IsValidComboTextEntry(cmb_Job))
				{
					RelateMessage.MsgInformation("Invalid Job");
					RelateFunctions.SetFocus(cmb_Job);
					boolControlChanged = true;
					return false;
				}
			}

			if (sender == cmb_Client)
			{
				if (!RelateFunctions.IsValidComboTextEntry(cmb_Client))
				{
					RelateMessage.MsgInformation("Invalid Client");
					RelateFunctions.SetFocus(cmb_Client);
					boolControlChanged = true;
					return false;
				}
			}
			if (sender == cmb_WIP)
			{
				if (!RelateFunctions.IsValidComboTextEntry(cmb_WIP))
				{
					RelateMessage.MsgInformation("Invalid WIP");
					RelateFunctions.SetFocus(cmb_WIP);
					boolControlChanged = true;
					return false;
				}
			}
			if (sender == cmb_Activity)
			{
				if (!RelateFunctions.IsValidComboTextEntry(cmb_Activity))
				{
					RelateMessage.MsgInformation("Invalid Activity");
					RelateFunctions.SetFocus(cmb_Activity);
					boolControlChanged = true;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Every change in a units box recalculates the derived amount straight away.
		/// </summary>
		private void txt_Units_TextChanged(object sender, System.EventArgs e)
		{			
            CalculateTotalAnount();
		}
		
		/// <summary>
		/// Converts each day's raw value with the configured time unit type and adds the results
		/// together. Days with 0 skip the conversion call and add nothing. If a conversion throws,
		/// the sum gathered up to that day is returned, so the days after it are left out.
		/// </summary>
		private double getTotalUnits(double dblMultiMon, double dblMultiTue, double dblMultiWed, double dblMultiThu, double dblMultiFri,
			double dblMultiSat,double dblMultiSun)
		{
			double dblTotal=0;
			try
			{
				if (dblMultiMon != 0)
				{
					dblMultiMon = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,dblMultiMon);
					dblTotal = dblTotal + dblMultiMon;
				}
				if (dblMultiTue != 0)
				{
					dblMultiTue = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblMultiTue);
					dblTotal = dblTotal + dblMultiTue;
				}
				if (dblMultiWed != 0)
				{
					dblMultiWed = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblMultiWed);
					dblTotal = dblTotal + dblMultiWed;
				}
				if (dblMultiThu != 0)
				{
					dblMultiThu = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblMultiThu);
					dblTotal = dblTotal + dblMultiThu;
				}
				if (dblMultiFri != 0)
				{
					dblMultiFri = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblMultiFri);
					dblTotal = dblTotal + dblMultiFri;
				}
				if (dblMultiSat != 0)
				{
					dblMultiSat = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblMultiSat);
					dblTotal = dblTotal + dblMultiSat;
				}
				if (dblMultiSun != 0)
				{
					dblMultiSun = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, dblMultiSun);
					dblTotal = dblTotal + dblMultiSun;
				}
				return dblTotal;
			}
			catch
			{
				return dblTotal;
			}
			
		}		
	}
}
