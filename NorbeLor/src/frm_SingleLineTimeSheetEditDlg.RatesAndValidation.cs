/*
 * Recalculates the rate, amount and net amount of one time sheet line from the client, job, WIP
 * code, rate number and seven day-unit boxes, and keeps the dialog's inputs locked or open to
 * match read-only mode, allocation and client state. ComboValidating and the rate combo's index
 * change call SetRates, which gets the chargeout and cost rates from VelroZo.TimeSheetData at the
 * batch start date and writes txt_RateAmount, txt_Amount and dblNetAmount. CalculateTotalAnount
 * and GetTotalAnount instead price each day at its own date and add the days together. Shared
 * fields link the parts: a nonzero dblAllocAmount freezes the amounts and most inputs,
 * boolApplyRates gates SetRates, and boolControlChanged marks unsaved edits that the Closing
 * handler asks about before it releases the client lock. The rate combo's number is read from the
 * first character of its text and is also used as its item index.
 */
using DevExpress.XtraBars;
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using VelroZo;
using Relate.Controls;

namespace NorbeLor
{
	public partial class frm_SingleLineTimeSheetEditDlg : NorbeLor.frm_Master
	{
		#region RateApplying
        /// <summary>
        /// This function is to set the rates 
        /// isntance - when someone want to change the client/wipanlaysis/job and want to apply the rates
        /// and there is a need to recalculate the amounts   
        /// </summary>
        /// <param name="boolPreviousRate">get - if Net amount or Gross amount</param>
        /// <param name="boolChengeUnits">to know wheher the Unit has been changed, Instance:this key shud not display the unavailability of rate message </param>
        /// <param name="dblTotalUnits">get - Total units to calcuulate the amount</param>
        private void SetRates(bool boolPreviousRate, bool boolChengeUnits, double dblTotalUnits)
        {
            // An allocated line keeps its stored rate and amount, so nothing is recalculated and
            // DisableControls is skipped too; the allocation lock is applied when DisableControls
            // runs from other handlers.
            if (dblAllocAmount != 0)
                return;

            // DisableControls runs before the boolApplyRates check, so lock states are refreshed
            // even when no rate is applied; on an editable form it also sets boolControlChanged.
            DisableControls();

            // The Activated handler below is the only place in this code that sets boolApplyRates
            // to true.
            if (!boolApplyRates)
	            return;

            VelroZo.TimeSheetData objTS = new VelroZo.TimeSheetData();

            // The line is marked as edited before the early returns below, so the Closing handler
            // asks about saving even when no rate is found.
            boolControlChanged = true;

            objTS.Connection = RelateVariables.Conn;
            // Without a WIP code there is no rate to look up, and the line keeps its current rate
            // and amount.
            if (cmb_WIP.Text.Trim() == "")
                return;

            objTS.StaffID = intStaffID;
            objTS.ClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim());
            objTS.ID = this.intTimeSheetID;
            // SetRates always prices at the batch start date, whereas CalculateTotalAnount sets a
            // separate date for each weekday.
            objTS.TranDate = this.dtBatchStart;
            objTS.WIPDrID = RelateFunctions.GetCodeDescID("WIPAnalysis", cmb_WIP.Text.Trim());

            // Rate number 0 means no rate is chosen, and an empty rate or amount box means there
            // is nothing to replace, so in each case the current values stay.
            if (GetRateComboID(cmb_Rate) == 0)
                return;
            if (txt_RateAmount.Text.Trim() == "")
                return;
            if (txt_Amount.Text.Trim() == "")
                return;

			if (cmb_Rate.Text.Trim() != "")
				objTS.RateID = GetRateComboID(cmb_Rate);
	            
			if (cmb_Job.Text.Trim() != "")
			{
				// The job combo shows a code with its description, and only the code is passed to
				// GetJobID together with the client ID found above.
				string strJob = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
				objTS.JobID = RelateFunctions.GetJobID(objTS.ClientID, "Code", strJob);
			}              
			double dblAmt = 0;
			// boolPreviousRate is passed straight to GetRateAmout; the cost rate is fetched only
			// to detect a missing cost definition below.
			dblAmt = objTS.GetRateAmout(boolPreviousRate);

			double dblCostAmt = 0;
			dblCostAmt = objTS.GetCostRate();
            
			//to suppress the message when there is no 
			//valid rate exists for the combination
			if (! boolChengeUnits)
			{
				//When Both rate and Cost are zero - Intimate the user once
		        //and don't calculate the amout
				if (dblAmt == 0 && dblCostAmt == 0 && GetRateComboID(cmb_Rate) != 0)
				{ 
                    // Zero chargeout and zero cost mean this rate number has no rate for the staff
                    // member, so the user is told and the rate choice is dropped.
                    RelateMessage.MsgInformation("Chargeout Rate No." + GetRateComboID(cmb_Rate).ToString() + " has not been defined for this staff");

					// Resetting to index 0 and returning leaves the old rate and amount in place;
					// focus moves to the combo only if it does not already have it.
					cmb_Rate.SelectedIndex=0;

					if (! cmb_Rate.Focused ) 
					{
						cmb_Rate.Focus();
						cmb_Rate.SelectAll();
					}

					return;
				}
				//alert even when the rate exists but the Cost does not
				else if (dblAmt != 0 && dblCostAmt == 0 && GetRateComboID(cmb_Rate)!=0)
				{ 
					// A chargeout rate without a cost rate is refused the same way, so with
					// boolChengeUnits false the line is not priced while the cost is missing.
					RelateMessage.MsgInformation("Cost Rate No." + 
												GetRateComboID(cmb_Rate).ToString() + 
												" has not been defined for this staff");

					cmb_Rate.SelectedIndex = 0;
					
					if (! cmb_Rate.Focused ) 
					{
						cmb_Rate.Focus();
						cmb_Rate.SelectAll();
					}

					return;
				}
			}

            double dblRate = 0;
            //When the function doesn't return the value properly
            //then keep the oldone.  
			dblRate = objTS.CalculateRateAmount(objTS.ClientID, objTS.WIPDrID, objTS.JobID, dblAmt);
			// CalculateRateAmount turns the base rate dblAmt into the line rate for this client,
			// WIP and job. A nonzero result is written and multiplied out; a zero result with a
			// zero base rate zeroes everything; a zero result with a nonzero base rate falls
			// through both branches and changes nothing.
			if (dblRate != 0)
			{
				txt_RateAmount.dblValue = dblRate;

				//quantity*rate=amount
				double dblCalAmt = dblRate  * dblTotalUnits;

				// The shown amount uses the adjusted rate dblRate, but dblNetAmount below uses the
				// base rate dblAmt: base 100, adjusted 120 and 2.5 units give an amount of 300 and
				// a net amount of 250, each rounded by RoundOffCurrency.
				txt_Amount.dblValue = RoundOffCurrency(dblCalAmt);
                 
                //This shud hold the value which shud be in the data base 
				//this will not have any other purpose
				//This value will beusd to calculate the value to be saved in 
				//the forecast_data for the analysis
				dblNetAmount = RoundOffCurrency(dblAmt * dblTotalUnits);
			}
			else
			{
				if (dblAmt == 0)
				{
					// dblRate is zero here, so the rate box, the amount and dblNetAmount all
					// become zero.
					txt_RateAmount.dblValue = dblRate;

					//quantity*rate=amount
					double dblCalAmt = dblRate  * dblTotalUnits;

					txt_Amount.dblValue = RoundOffCurrency(dblCalAmt);
                
					//This shud hold the value which shud be in the data base 
					//this will not have any other purpose
					//This value will beusd to calculate the value to be saved in 
					//the forecast_data for the analysis
					dblNetAmount = RoundOffCurrency(dblAmt * dblTotalUnits);
				}
			}
		}

        /// <summary>
        /// Prices the week day by day. Each day with nonzero units gets its own transaction date,
        /// base rate and adjusted rate, and the day totals are added into txt_Amount without
        /// currency rounding. A day whose base rate is zero uses the rate box instead; if that box
        /// is also zero the method returns and txt_Amount keeps its old value. An exception is
        /// swallowed with the same result.
        /// </summary>
        private void CalculateTotalAnount()
        {
            VelroZo.TimeSheetData objTS = new VelroZo.TimeSheetData();

            objTS.Connection = RelateVariables.Conn;
            objTS.StaffID = intStaffID;
            // Unlike SetRates, each lookup is skipped when its combo is empty, and the matching
            // TimeSheetData property is then left unset.
            if (cmb_Rate.Text.Trim() != "")
                objTS.RateID = GetRateComboID(cmb_Rate);

            if (cmb_Client.Text.Trim() != "")
                objTS.ClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim());

            if (cmb_Job.Text.Trim() != "")
            {
				string strJob = RelateFunctions.GetCodeFromCodeDescCombo( cmb_Job.Text.Trim() );
                objTS.JobID = RelateFunctions.GetJobID(objTS.ClientID, "Code", strJob);
            }

		    if (cmb_WIP.Text.Trim() != "")
			objTS.WIPDrID = RelateFunctions.GetCodeDescID("WIPAnalysis", cmb_WIP.Text.Trim());

			double dblAmt = 0;
            double dblMainAmt = 0;
			double dblRate=0;
			double dblMonUnits=0;
			double dblTueUnits=0;
			double dblWedUnits=0;
			double dblThuUnits=0;
			double dblFriUnits=0;
			double dblSatUnits=0;
			double dblSunUnits=0;
			
			try
			{
				// Day boxes map to offsets from dtBatchStart: Monday 0, Tuesday 1, up to Sunday 6.
				// Example: Monday 2 units at a found rate of 100 plus Tuesday 3 units with no rate
				// found and 90 in the rate box give 200 + 270 = 470, if GetTimeUnits passes the
				// units through unchanged.
				if (txt_UnitsMon.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart;
					dblAmt = objTS.GetRateAmout(false);
					// GetTimeUnits converts the entered value according to
					// RelateSettings.TimeUnitType before it is multiplied by the rate.
					dblMonUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsMon.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblMonUnits;
					}
					else
					{
						// The fallback rate from the box is the same for every day, and a zero
						// there stops the whole total, not just this day.
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblMonUnits;
					}
				}
				// Tuesday through Sunday repeat the Monday block, with the date moved on one day
				// each time.
				if (txt_UnitsTue.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(1);
					dblAmt = objTS.GetRateAmout(false);
					dblTueUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsTue.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblTueUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblTueUnits;
					}
				}
				if (txt_UnitsWed.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(2);
					dblAmt = objTS.GetRateAmout(false);
					dblWedUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsWed.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblWedUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblWedUnits;
					}
				}
				if (txt_UnitsThu.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(3);
					dblAmt = objTS.GetRateAmout(false);
					dblThuUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsThu.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblThuUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblThuUnits;
					}
				}
				if (txt_UnitsFri.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(4);
					dblAmt = objTS.GetRateAmout(false);
					dblFriUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsFri.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblFriUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblFriUnits;
					}
				}
				if (txt_UnitsSat.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(5);
					dblAmt = objTS.GetRateAmout(false);
					dblSatUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsSat.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblSatUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblSatUnits;
					}
				}
				if (txt_UnitsSun.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(6);
					dblAmt = objTS.GetRateAmout(false);
					dblSunUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsSun.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblSunUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblSunUnits;
					}
				}
				// Reached only when every day with units was priced; RoundOffCurrency is not
				// applied, so the total can carry more than two decimals.
				txt_Amount.dblValue = dblMainAmt;
			}
			catch
			{
			}
        }

        /// <summary>
        /// Uses the same day-by-day pricing as CalculateTotalAnount, but also returns the total. A
        /// zero fallback rate or an exception returns 0 and leaves txt_Amount as it was, so a
        /// result of 0 can mean either an empty week or a stopped calculation.
        /// </summary>
        private double GetTotalAnount()
        {
            // TotalAmt stays 0 until the last step, so every early return and the catch return 0.
            double TotalAmt = 0.00;
				
            VelroZo.TimeSheetData objTS = new VelroZo.TimeSheetData();

            objTS.Connection = RelateVariables.Conn;
            objTS.StaffID = intStaffID;
            if (cmb_Rate.Text.Trim() != "")
                objTS.RateID = GetRateComboID(cmb_Rate);

            if (cmb_Client.Text.Trim() != "")
                objTS.ClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim());

            if (cmb_Job.Text.Trim() != "")
            {
				string strJob = RelateFunctions.GetCodeFromCodeDescCombo( cmb_Job.Text.Trim() );
                objTS.JobID = RelateFunctions.GetJobID(objTS.ClientID, "Code", strJob);
            }

		    if (cmb_WIP.Text.Trim() != "")
			objTS.WIPDrID = RelateFunctions.GetCodeDescID("WIPAnalysis", cmb_WIP.Text.Trim());

			double dblAmt = 0;
            double dblMainAmt = 0;
			double dblRate=0;
			double dblMonUnits=0;
			double dblTueUnits=0;
			double dblWedUnits=0;
			double dblThuUnits=0;
			double dblFriUnits=0;
			double dblSatUnits=0;
			double dblSunUnits=0;
			
			try
			{
				if (txt_UnitsMon.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart;
					dblAmt = objTS.GetRateAmout(false);
					dblMonUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsMon.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblMonUnits;
					}
					else
					{
						// Returns 0 even when earlier days were already priced.
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblMonUnits;
					}
				}
				if (txt_UnitsTue.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(1);
					dblAmt = objTS.GetRateAmout(false);
					dblTueUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsTue.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblTueUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblTueUnits;
					}
				}
				if (txt_UnitsWed.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(2);
					dblAmt = objTS.GetRateAmout(false);
					dblWedUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsWed.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblWedUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblWedUnits;
					}
				}
				if (txt_UnitsThu.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(3);
					dblAmt = objTS.GetRateAmout(false);
					dblThuUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsThu.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblThuUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblThuUnits;
					}
				}
				if (txt_UnitsFri.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(4);
					dblAmt = objTS.GetRateAmout(false);
					dblFriUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsFri.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblFriUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblFriUnits;
					}
				}
				if (txt_UnitsSat.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(5);
					dblAmt = objTS.GetRateAmout(false);
					dblSatUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsSat.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblSatUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblSatUnits;
					}
				}
				if (txt_UnitsSun.dblValue != 0)
				{
					objTS.TranDate=dtBatchStart.AddDays(6);
					dblAmt = objTS.GetRateAmout(false);
					dblSunUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, txt_UnitsSun.dblValue);

					if (dblAmt != 0)
					{
						dblRate = objTS.CalculateRateAmount(objTS.ClientID,
															objTS.WIPDrID,
															objTS.JobID,
															dblAmt);
						dblMainAmt += dblRate * dblSunUnits;
					}
					else
					{
						if (txt_RateAmount.dblValue == 0)
							return TotalAmt;
						else
							dblMainAmt += txt_RateAmount.dblValue * dblSunUnits;
					}
				}
				// The total goes into the amount box and is returned as well.
				txt_Amount.dblValue = dblMainAmt;
				TotalAmt = dblMainAmt;
				return TotalAmt;
			}
			catch
			{
				return TotalAmt;
			}
        }

        #endregion RateApplying

		private void cmb_Date_ValueChanged(object sender, System.EventArgs e)
		{


		}
		
		/// <summary>
		/// Checks the WIP code's chargeable flag against whether a client is entered, can zero the
		/// rate for non-chargeable time, then adds up the seven day boxes and reprices the line
		/// through SetRates.
		/// </summary>
		private void ComboValidating(object sender, EventArgs e)
		{

            // GetString reads the Chargeable column of the chosen WIPAnalysis row; the two values
            // compared here match the two WIP lists loaded in cmb_Client_TextChanged.
            int intWIPID = RelateFunctions.GetCodeDescID("WIPAnalysis", cmb_WIP.Text.Trim());
			string strChargable = RelateFunctions.GetString("WIPAnalysis", "Chargeable", intWIPID);

			if (strChargable.Trim() == "Non-Chargeable")
			{
				// A non-chargeable WIP code is not kept once a client is entered.
				if (cmb_Client.Text!="") cmb_WIP.Text="";
				if (cmb_Client.Text!="") cmb_WIP.Text="";
			

				// When SetDefNonChTimeValueToZero is Yes, non-chargeable time gets a zero rate
				// that stays editable, and the return skips SetRates, so txt_Amount is not
				// recalculated here.
				if (RelateSettings.SetDefNonChTimeValueToZero == "Yes")
				{
					txt_RateAmount.Text = "0.00";
					txt_RateAmount.Enabled = true;
					return;
				}
			}
			else if (strChargable.Trim() == "Chargeable")
			{
				// A chargeable WIP code needs a client, so it is cleared while the client is
				// empty.
				if (cmb_Client.Text=="") cmb_WIP.Text="";
				if (cmb_Client.Text=="") cmb_WIP.Text="";
			}

            double dblTotalUnits = getTotalUnits(
								Convert.ToDouble(txt_UnitsMon.Text),
								Convert.ToDouble(txt_UnitsTue.Text),
								Convert.ToDouble(txt_UnitsWed.Text),
								Convert.ToDouble(txt_UnitsThu.Text),
								Convert.ToDouble(txt_UnitsFri.Text),
								Convert.ToDouble(txt_UnitsSat.Text),
								Convert.ToDouble(txt_UnitsSun.Text));

			// Passing boolChengeUnits as false lets SetRates show the messages for undefined
			// rates.
			SetRates(false, false, dblTotalUnits);
		}

        private void frm_SingleLineTimeSheetEditDlg_Activated(object sender, EventArgs e)
        {
            // Once this is true, SetRates carries on past DisableControls and looks up rates.
            boolApplyRates = true;
        }

		/// <summary>
		/// Sets the read-only and enabled state of the inputs from the form's ReadOnly flag, the
		/// registration type and client, a running stopwatch and a nonzero dblAllocAmount. In
		/// read-only mode every input is locked and OK is disabled. Otherwise the line is marked as
		/// changed, so every caller also makes the Closing handler ask about saving.
		/// </summary>
		private void DisableControls()
		{
			//This flag shud be set even when the user has opened the data
			//to just read it..
			//Check for the condition when the data is disabled but the
			//remaining modifies the flag to tru
			if (ReadOnly)
			{
                cmb_Client.ReadOnly = true;
                cmb_Job.ReadOnly = true;
				cmb_Cost.ReadOnly = true;
				cmb_WIP.ReadOnly = true;
				cmb_Activity.ReadOnly = true;

				txt_UnitsMon.ReadOnly = true;
				txt_UnitsTue.ReadOnly = true;
				txt_UnitsWed.ReadOnly = true;
				txt_UnitsThu.ReadOnly = true;
				txt_UnitsFri.ReadOnly = true;
				txt_UnitsSat.ReadOnly = true;
				txt_UnitsSun.ReadOnly = true;

				txt_RateAmount.ReadOnly = true;
				txt_Amount.ReadOnly = true;
				chk_Passed.Enabled = false;
				//This type combo shud be disabled when it is displaying the
				//values in the read mode
				cmb_Rate.ReadOnly = true;

				red_Narration.ReadOnly = true; 

                // The lbl_ lookup labels are locked as well; the F3 handlers and lbl_Rate_Click
                // check these flags before they open a lookup.
                lbl_Client.ReadOnly = true;
                lbl_Job.ReadOnly = true;
				lbl_Cost.ReadOnly = true;
				lbl_WIP.ReadOnly = true;
				lbl_Activity.ReadOnly = true; 

				lbl_Narration.ReadOnly = true;
				lbl_Rate.ReadOnly = true;

				btn_OK.Enabled = false;
			}
			else
			{

                // Every call on an editable form marks it as changed, including the calls from
                // SetRates and ClientValidated.
                boolControlChanged = true;

				//try to use the flag instead of checking for the value of the control
				if (GetRateComboID(cmb_Rate) != 0)
				{
					// With a rate number chosen the rate comes from the rate table, so the box is
					// locked; rate 0 lets the user type a rate, which the day-by-day totals use as
					// their fallback.
					txt_RateAmount.ReadOnly = true;
				}
				else
				{
					txt_RateAmount.ReadOnly = false;
				}
                
				// For registration type Architects the client is locked and the job is always
				// open; for the others the job can be used only once a client is entered, and it
				// is cleared while the client is empty.
				if (RelateVariables.RegistrationType != "Architects")
				{
					if (cmb_Client.Text.Trim() == "")
					{
						cmb_Job.ReadOnly = true;
						lbl_Job.ReadOnly = true;
						cmb_Job.Text = "";
					}
					else
					{
						cmb_Job.ReadOnly = false;
						lbl_Job.ReadOnly = false;
					}
				}
				else
				{
					cmb_Job.ReadOnly = false;
					lbl_Job.ReadOnly = false;

					cmb_Client.ReadOnly = true;
					lbl_Client.ReadOnly = true;		
				}

				// A running stopwatch locks the job, overriding the client-based choice above.
				if (timer_StopWatch.Enabled)
				{
					cmb_Job.ReadOnly = true;
					lbl_Job.ReadOnly = true;		
				}

				objTime.Connection = RelateVariables.Conn;

                // An allocated line keeps its amounts, so the inputs that would change them are
                // locked, matching the early returns in SetRates and
                // cmb_Rate_SelectedIndexChanged.
                if (dblAllocAmount != 0)
                {
                    lbl_Client.ReadOnly = true;
                    cmb_Client.ReadOnly = true;
                    cmb_Job.ReadOnly = true;
                    lbl_Job.ReadOnly = true;

                    txt_UnitsMon.ReadOnly = true;
                    txt_UnitsTue.ReadOnly = true;
                    txt_UnitsWed.ReadOnly = true;
                    txt_UnitsThu.ReadOnly = true;
                    txt_UnitsFri.ReadOnly = true;
                    txt_UnitsSat.ReadOnly = true;
                    txt_UnitsSun.ReadOnly = true;

                    cmb_Cost.ReadOnly = true;
                    lbl_Cost.ReadOnly = true;

                    cmb_Rate.ReadOnly = true;
                    lbl_Rate.ReadOnly = true;

                    txt_RateAmount.ReadOnly = true;

                    RelateFunctions.MakeReadOnly(chk_Passed, true);
                    chk_Passed.Enabled = false;
                }

			}
		}

		private void txt_RateAmount_Validated(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Refreshes the locks. Then, when SetDefNonChTimeValueToZero is Yes, a line with no client
		/// gets a zero rate and locked rate controls, while a line with a client has them reopened
		/// unless the form is read-only or the line is allocated.
		/// </summary>
		private void ClientValidated(object sender, EventArgs e)
		{
			DisableControls();

			if (RelateSettings.SetDefNonChTimeValueToZero == "Yes")
			{           
				if (cmb_Client.Text.Trim()== "")
				{
					// GetRateComboID reads the text "0" as rate number 0.
					cmb_Rate.Text = "0";
					txt_RateAmount.dblValue = 0;
					txt_Amount.dblValue = 0;
					cmb_Rate.ReadOnly = true;
					txt_RateAmount.ReadOnly = true;
					lbl_Rate.ReadOnly = true;
				}
				else
				{
					if (dblAllocAmount == 0)
					{
						if (ReadOnly)
						{
							txt_RateAmount.ReadOnly = true;
							cmb_Rate.ReadOnly = true;
							lbl_Rate.ReadOnly = true;
						}
						else
						{
							txt_RateAmount.ReadOnly = false;
							cmb_Rate.ReadOnly = false;
							lbl_Rate.ReadOnly = false;
						}
					}
					else
					{
						txt_RateAmount.ReadOnly = true;
						cmb_Rate.ReadOnly = true;
						lbl_Rate.ReadOnly = true;
					}
				}
			}
		}
		
		private void ComboValidated(object sender, EventArgs e)
		{
            // Any combo validation counts as an edit, so closing asks about saving.
            boolControlChanged = true;
		}
		
		private void SaveData()
		{
			// Nothing is written here: clearing the flag and setting DialogResult to OK leaves the
			// edited controls for the caller that showed the dialog, and keeps the Closing handler
			// from prompting again.
			boolControlChanged = false;
			DialogResult = DialogResult.OK;
		}
	 
		private void btn_OK_Click(object sender, System.EventArgs e)
		{
            // Invalid fields set DialogResult to None, so the dialog stays open for correction.
            if (ValidAllFields())
            {
                boolControlChanged = false;
                SaveData();
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.None;
		}

		private void frm_SingleLineTimeSheetEditDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // With unsaved changes the user chooses. Yes saves only when ValidAllFields passes and
            // otherwise cancels the close, No closes without saving, and Cancel keeps the dialog
            // open.
            if (boolControlChanged)
			{
				DialogResult Result = DialogResult.None;
				Result = RelateMessage.MsgSaveChanges();
				
				if (Result == DialogResult.Yes ) 
				{
                    if (ValidAllFields())
                    {
                        boolControlChanged = false;
                        SaveData();
                    }
                    else
                        e.Cancel = true;

				}
				if (Result == DialogResult.Cancel) e.Cancel = true;
               
			}

            // The client lock is released only when the close goes ahead. A cancelled close
            // keeps the dialog open and the lock held.
            int intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.ToString());

            // The client ID comes from the client combo's text at closing time, and the lock is
            // released as the logged-on staff member.
            VelroZo.TimeSheetData objTS = new VelroZo.TimeSheetData();
            objTS.Connection = RelateVariables.Conn;
            objTS.LogonUser = RelateVariables.LogonUser.StaffID;

            if (!e.Cancel)
                objTS.ReleaseLock(intClientID); 

		}
        
        private void chk_Passed_CheckedChanged(object sender, EventArgs e)
		{
			 // Ticking or clearing Passed counts as an edit.
			 boolControlChanged = true;
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			// Clearing the flag lets the Closing handler close without asking, so the edits are
			// dropped; the client lock is still released there.
			boolControlChanged = false;
		}

		private void txt_RateAmount_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Blocking the minus key stops a negative rate from being typed.
			if (e.KeyChar == '-') e.Handled = true;
		}

		private void cmb_Client_TextChanged(object sender, EventArgs e)
		{
            // Keeps the job and WIP lists in step with the client. Without a client the job is
            // locked, emptied and unbound, and only non-chargeable WIP codes are offered; with a
            // client the job list is reloaded for that client and only chargeable codes are
            // offered.
            if (cmb_Client.Text.Trim() == "")
            {
                this.cmb_Job.ReadOnly = true;
                this.lbl_Job.ReadOnly = true;
                this.cmb_Job.Text = "";
            }
            else
            {
                this.cmb_Job.ReadOnly = false;
                this.lbl_Job.ReadOnly = false;
            }



            if (cmb_Client.Text.Trim() != "")
            {
                // The client ID from GetCodeDescID is added to the job filter as an integer.
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + RelateFunctions.GetCodeDescID("Client", "Code", "Name", cmb_Client.Text.Trim()).ToString());
			}
			else
				this.cmb_Job.DataBindings.Clear();

			

			if(cmb_Client.Text.Trim() != "")
			{
				// Only Time codes are listed, and each item's display text is the code, four
				// spaces, then the description.
				RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time'  and Chargeable = 'Chargeable' order by code");
			}
			else
			{
				RelateFunctions.PopulateLookUpCombo(cmb_WIP, "select Code,Description,Code + '    ' + Description as Displaytext from wipanalysis where type = 'Time'  and Chargeable = 'Non-Chargeable' order by code");
			}

		}

		private void txt_Units_Leave(object sender, EventArgs e)
		{


		}

		#region Narration
		private void OpenNarration()
		{
			// The narration picked in the standard narration browser replaces the whole narration
			// text; cancelling leaves it as it is, and the browser is disposed either way.
			frm_StandNarrBrw objDlg = new frm_StandNarrBrw();

			if (objDlg.ShowDialog( this ) == DialogResult.OK)
			{
				red_Narration.Text = objDlg.Narrative;
				boolControlChanged = true;
				RelateFunctions.SetFocus(red_Narration);
			}
			objDlg.Dispose();
		}
		
		private void lbl_Narration_Click(object sender, System.EventArgs e)
		{
			OpenNarration();
		}
		#endregion

        #region F3
        private void cmb_Client_KeyDown(object sender, KeyEventArgs e)
        {
            // F3 opens the client lookup only while lbl_Client is unlocked, so the lock set by
            // DisableControls also covers the keyboard shortcut; the job, WIP and activity
            // handlers below follow the same rule.
            if (e.KeyData == Keys.F3)
            {
                if (lbl_Client.ReadOnly == false) OpenClient();
            }
        }

        private void cmb_Job_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F3)
            {
                if (lbl_Job.ReadOnly == false) OpenJob();
            }
        }

        private void cmb_WIP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F3)
            {
                if (lbl_WIP.ReadOnly == false) OpenWIP();
            }
        }

        private void cmb_Activity_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F3)
            {
                if (lbl_Activity.ReadOnly == false) OpenActivity();
            }
        }


        private void red_Narration_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F3)
            {
                // The narration lookup opens on F3 whatever the lock state of the narration
                // controls.
                OpenNarration();
            }
        }
        #endregion

		#region Rate
		private void OpenRateLookup()
		{
            // The rate lookup opens for this staff member at the batch start date. Its two checks
            // match the ones in SetRates: a rate with neither chargeout nor cost, or with
            // chargeout but no cost, is reported and the combo goes back to index 0. Otherwise the
            // chosen rate number is used directly as the combo index, so item n must be rate n.
            frm_RateLookup objDlg;
            objDlg = new frm_RateLookup(intStaffID,dtBatchStart);
            
            if (objDlg.ShowDialog(this) == DialogResult.OK)
            {
                if (objDlg.RateAmount == 0 && objDlg.CostAmount == 0)
                {
                    RelateMessage.MsgInformation("Chargeout Rate No." + objDlg.Rate + " has not been defined for this staff");
                    cmb_Rate.SelectedIndex = 0;
                }
                else if (objDlg.RateAmount != 0 && objDlg.CostAmount == 0)
                {
                    RelateMessage.MsgInformation("Cost Rate No." + objDlg.Rate + " has not been defined for this staff");
                    cmb_Rate.SelectedIndex = 0;
                }
                else
                    cmb_Rate.SelectedIndex = Convert.ToInt32(objDlg.Rate);

                // Any OK from the lookup counts as an edit, even when the rate was refused.
                boolControlChanged = true;
            }
            objDlg.Dispose(); 			
		}
		
		
		private void lbl_Rate_Click(object sender, System.EventArgs e)
		{
			// The lookup opens only while lbl_Rate is unlocked.
			if (!lbl_Rate.ReadOnly) OpenRateLookup();
		}

        private void PopulateRate()
        {
            // Refills the rate combo from the rate lookup for this staff member and batch date
            // while keeping the chosen rate: the number read before the refill is set back as the
            // index. Nothing happens while no staff ID is set.
            if (intStaffID != 0)
            {
                int intRateComboID = GetRateComboID(cmb_Rate);
                frm_RateLookup objrate = new frm_RateLookup(intStaffID,dtBatchStart);
                objrate.PouplateRateCombo(cmb_Rate);
                objrate.Dispose();
                cmb_Rate.SelectedIndex = intRateComboID;
            }
        }

        public int GetRateComboID( RelateComboBox RateCombo )
		{
			// Only the first character of the trimmed text is read as the rate number, so text
			// starting with 3 gives 3. An empty combo gives 0, and a first character that is not a
			// digit makes Convert.ToInt32 throw FormatException.
			string strRateName = RateCombo.Text.Trim();
			
			if ( strRateName == "" )
				return 0;
			else
				return Convert.ToInt32( strRateName.Substring( 0, 1 ) );
		}

		#endregion Rate


		private void cmb_Rate_TextChanged(object sender, EventArgs e)
		{
        
        }

        private void cmb_Rate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means nothing is selected; the guards after it match SetRates, so allocated
            // lines and empty rate or amount boxes are left alone.
            if (cmb_Rate.SelectedIndex < 0) return;
            if (dblAllocAmount != 0) return;
            if (txt_RateAmount.Text.Trim() == "") return;
            if (txt_Amount.Text.Trim() == "") return;

            // A new rate number reprices the line over the total of all seven days.
            double dblTotalUnits = getTotalUnits(
                                Convert.ToDouble(txt_UnitsMon.Text),
                                Convert.ToDouble(txt_UnitsTue.Text),
                                Convert.ToDouble(txt_UnitsWed.Text),
                                Convert.ToDouble(txt_UnitsThu.Text),
                                Convert.ToDouble(txt_UnitsFri.Text),
                                Convert.ToDouble(txt_UnitsSat.Text),
                                Convert.ToDouble(txt_UnitsSun.Text));
            
            SetRates(false, false, dblTotalUnits);
        }

        private void RateChangeForDate()
        {

            if (dblAllocAmount != 0)
                return;

            if (txt_UnitsMon.Text.Trim() == "")
                return;

            if (txt_RateAmount.Text.Trim() == "")
                return;

            if (txt_Amount.Text.Trim() == "")
            { }
        }

        private double RoundOffCurrency(double dblAmt)
        {
            // When RoundOffTSAmt is Yes, amounts are rounded to whole currency units; otherwise
            // they are rounded to 2 decimals.
            if (RelateSettings.RoundOffTSAmt == "Yes")
                return RelateFunctions.Round(dblAmt, 0);
            else
                return RelateFunctions.Round(dblAmt, 2);
        }

        private void txt_Units_Validated(object sender, EventArgs e)
        {

        }

        private void lbl_Cost_Click(object sender, EventArgs e)
        {
            OpenCostCentreLookUp();
        }
	}
}
