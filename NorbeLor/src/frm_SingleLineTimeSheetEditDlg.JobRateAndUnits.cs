using System;
using System.Text;
using System.Windows.Forms;
using Relate.Controls;

namespace NorbeLor
{
	public partial class frm_SingleLineTimeSheetEditDlg : NorbeLor.frm_Master
	{

		#region JOB
		/// <summary>
		/// Fills the client (for Architects) and the cost centre combos from the chosen job
		/// whenever the job text changes. Architects registrations look the job up by its
		/// code-and-name text alone and return early, so the cost centre enable or read-only step
		/// below never runs for them.
		/// </summary>
		private void cmb_Job_TextChanged(object sender, System.EventArgs e)
		{
			if(RelateVariables.RegistrationType=="Architects")
			{
				// Here the job ID is not scoped by client; the client combo is derived from the
				// job instead of the other way round.
				int intJobID = RelateFunctions.GetCodeDescID("Job","Code","Name",cmb_Job.Text.Trim());
				int intClientID = RelateFunctions.GetID("Job","ClientID",intJobID);
				cmb_Client.Text = RelateFunctions.GetDescComboText("Client","Code","Name",intClientID);
				
				int intCostCentreID = RelateFunctions.GetIntFieldValue("Job","CostCentreID","Where id = " + intJobID);
				// A job with no cost centre stored (0) falls back to the default cost centre from
				// settings.
				if(intCostCentreID == 0)intCostCentreID = RelateSettings.DefaultCostCentreID;
				// The combo text is the code, four spaces, then the description.
				cmb_Cost.Text	= RelateFunctions.GetString("CostCentre","Code",intCostCentreID) + "    " +
										  RelateFunctions.GetString("CostCentre","Description",intCostCentreID);
				cmb_Cost.Visible = true;
									
				return;
			}
			
			// Outside Architects both combos must hold text, because the job is resolved within
			// its client: the client ID is found first and passed to GetJobID.
			if(cmb_Job.Text.Trim()!="" && 
			   cmb_Client.Text.Trim()!="")
			{
				int intClientID = RelateFunctions.GetID("Client", "Code", RelateFunctions.GetCodeFromCodeDescCombo(cmb_Client.Text.Trim()));
				int intJobID = RelateFunctions.GetJobID(intClientID, "Code", RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim()));
				
				int intCostCentreID = RelateFunctions.GetIntFieldValue("Job","CostCentreID","Where id = " + intJobID);
				if(intCostCentreID == 0)intCostCentreID = RelateSettings.DefaultCostCentreID;
				cmb_Cost.Text	= RelateFunctions.GetString("CostCentre","Code",intCostCentreID) + "    " +
										  RelateFunctions.GetString("CostCentre","Description",intCostCentreID);
				cmb_Cost.Visible = true;
				
				// Only the exact setting "Yes" lets the user change the cost centre; any other
				// value leaves the filled-in cost centre read-only.
				if(RelateSettings.UseCostCentre == "Yes")
				{
					RelateFunctions.MakeEnabled(cmb_Cost,true);
					RelateFunctions.MakeEnabled(lbl_Cost,true);
				}
				else
				{
					RelateFunctions.MakeReadOnly(cmb_Cost,true);
					RelateFunctions.MakeReadOnly(lbl_Cost,true);
				}
			}
			
		}
		#endregion
		
		#region RATE
		/// <summary>
		/// Runs CalculateTotalAnount on every text change of the rate, so partly typed values are
		/// passed through it too.
		/// </summary>
		private void txt_RateAmount_TextChanged(object sender, System.EventArgs e)
		{
			CalculateTotalAnount();
		}
		#endregion
		

		/// <summary>
		/// Turns a batch label into a number. In Month mode the text after the first "/" must be an
		/// English month name, giving 1 to 12, with 1 for anything else; otherwise the last
		/// space-separated token is parsed, so "Batch 12" gives 12.
		/// </summary>
		private int GetBatchNumber(string strBatchMode)
		{
			try
			{
				int intCount;
				if(RelateSettings.BatchPeriod == "Month")
				{
					// With no "/" IndexOf gives -1, so the whole string is compared as the month
					// name.
					int intMonthPos = strBatchMode.IndexOf("/",0,strBatchMode.Length);
					strBatchMode = strBatchMode.Substring(intMonthPos+1,strBatchMode.Length-intMonthPos-1);
					switch(strBatchMode)
					{
						case "January":
							intCount = 1;
							break;
						case "February":
							intCount = 2;
							break;
						case "March":
							intCount = 3;
							break;
						case "April":
							intCount = 4;
							break;
						case "May":
							intCount = 5;
							break;
						case "June":
							intCount = 6;
							break;
						case "July":
							intCount = 7;
							break;
						case "August":
							intCount = 8;
							break;
						case "September":
							intCount = 9;
							break;
						case "October":
							intCount = 10;
							break;
						case "November":
							intCount = 11;
							break;
						case "December":
							intCount = 12;
							break;
						default:
							intCount = 1;
							break;
					}
					return intCount;	
				}
				
				// Empty text gives 0; text without a space makes LastIndexOf -1, Substring then
				// throws and the catch returns 0, as it does for a non-numeric last token.
				if(strBatchMode.Trim() == "")return 0;
				int intEnd = strBatchMode.LastIndexOf(" ");
				
				string strEvent = strBatchMode.Substring(intEnd,strBatchMode.Length-intEnd).Trim();
				return Convert.ToInt32(strEvent);
			}
			catch
			{
				return 0;
			}
						
		}

		#region WIP
		private void cmb_WIP_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// A key press opens the WIP selector only while the WIP label is read-only.
			if(lbl_WIP.ReadOnly)OpenWIP();
		}		
		#endregion
		
		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void txt_Amount_EditValueChanged(object sender, System.EventArgs e)
		{
			
		}

		private void txt_Start_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txt_Finish_TextChanged(object sender, System.EventArgs e)
		{
			
			
			
		}
		private double CalculateUnits(bool boolAssign)
		{
			return 0;
		}
		
		/// <summary>
		/// This and the two converters below do not throw: a failed conversion yields 0,
		/// DateTime(1,1,1) or 0 respectively.
		/// </summary>
		private double SetDoubleValue(object Val)
		{
			double d = 0;
			try
			{
				d = Convert.ToDouble(Val);
			}
			catch
			{
			}
			return d;

		}
		private DateTime SetDateTimeValue(object Val)
		{
			DateTime dt = new DateTime(1,1,1);
			try
			{
				dt = Convert.ToDateTime(Val);
			}
			catch
			{
			}
			return dt;

		}
		

		private int SetIntegerValue(object Val)
		{
			int i = 0;
			try
			{
				i = Convert.ToInt32(Val);
			}
			catch
			{
			}
			return i;

		}
		
		/// <summary>
		/// Converts a time typed as hours.minutes into the configured unit type. "Hours and
		/// Minutes" returns the value unchanged, and an unrecognised type returns 0.
		/// </summary>
		private double GetUnits(double dblValue)
		{
			if(RelateSettings.TimeUnitType == "Hours and Minutes")return dblValue;
			if(dblValue == 0)return 0;
			double temp = 0;
			if(RelateSettings.TimeUnitType == "Decimal Hours")
			{
				// The sign is removed for the arithmetic and put back at the end, so -1.30 becomes
				// -1.5.
				bool blnMinus = false;
				if(dblValue<0)blnMinus = true;
				dblValue= Math.Abs(dblValue);
				double dblHr = Math.Floor(dblValue);
				double dblMin = dblValue - dblHr;
				// Rounding through the two-decimal "f" format removes floating noise: 1.30 - 1
				// gives 0.30000000000000004, which becomes 0.30; then 0.30 / 60 * 100 = 0.5, so
				// 1.30 becomes 1.5 hours.
				dblMin = SetDoubleValue(dblMin.ToString("f"));
				if(dblMin!=0)
				{
					dblHr = dblHr + ((dblMin/60) * 100);
					if(blnMinus)temp = -dblHr;
					else temp = dblHr;
				}
				else
				{
					if(blnMinus)temp = -dblHr;
					else temp = dblHr;
				}
			}
			else if(RelateSettings.TimeUnitType == "Time Units")
			{
				bool blnMinus = false;
				if(dblValue<0)blnMinus = true;
				dblValue= Math.Abs(dblValue);
				// Total minutes are whole hours times 60 plus the fraction read as minutes, e.g.
				// 1.30 gives 60 + about 30 = 90; with 6 minutes per unit that is 15 units.
				double dblTemp = Math.Floor(dblValue) * 60 + ((dblValue - Math.Floor(dblValue))*100);
				if(blnMinus)dblTemp = -dblTemp;
				// A zero minutes-per-unit setting leaves the result at 0 instead of dividing by
				// zero.
				if(RelateSettings.MinutesPerTimeUnit!=0)temp = dblTemp/RelateSettings.MinutesPerTimeUnit;
			}
			return temp;
		}

		private void label1_Click_1(object sender, System.EventArgs e)
		{
			
		}

		private void relateFloatEdit6_EditValueChanged(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Validates Monday's units when focus leaves the box. Blank boxes are skipped, and so is
		/// the check when focus is on Cancel, so the dialog can still be cancelled with an invalid
		/// value. An invalid value shows a message and returns focus to the box.
		/// </summary>
		private void txt_UnitsMon_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsMon.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsMon.dblValue))
			{
				RelateMessage.MsgInvalid("Monday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsMon);
			}
		}

		private void txt_UnitsTue_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsTue.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsTue.dblValue))
			{
				RelateMessage.MsgInvalid("Tuesday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsTue);
			}
		}

		private void txt_UnitsWed_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsWed.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsWed.dblValue))
			{
				RelateMessage.MsgInvalid("Wednessday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsWed);
			}
		}

		private void txt_UnitsThu_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsThu.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsThu.dblValue))
			{
				RelateMessage.MsgInvalid("Thrusday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsThu);
			}
		}

		private void txt_UnitsFri_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsFri.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsFri.dblValue))
			{
				RelateMessage.MsgInvalid("Friday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsFri);
			}
		}

		private void txt_UnitsSat_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsSat.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsSat.dblValue))
			{
				RelateMessage.MsgInvalid("Saturday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsSat);
			}
		}

		/// <summary>
		/// Each day's handler checks only its own box against the current TimeUnitType, using the
		/// numeric dblValue rather than the text.
		/// </summary>
		private void txt_UnitsSun_Leave(object sender, System.EventArgs e)
		{
			if(txt_UnitsSun.Text.Trim() == "")return;
			if(btn_Cancel.Focused)return;
			if(!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType ,txt_UnitsSun.dblValue))
			{
				RelateMessage.MsgInvalid("Sunday Time Unit");
				RelateFunctions.SetFocus(txt_UnitsSun);
			}
		}
	}
}
