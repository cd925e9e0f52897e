/*
 * Computes the timesheet dialog's totals from the grid and handles the staff lookup. setTotalUnits
 * walks the rows of gridView1 and sums the seven day columns and the Amount column. It writes the
 * day totals, the outstanding amounts against the accountable labels, the week total and the
 * chargeable percentages into labels. Under the "Hours and Minutes" time unit setting, sums go
 * through ConvertToDecimalHours and ConvertToHoursMinutes instead of plain addition. getUnitColumn
 * and getTotalUnits read a single row index of the same grid, and OpenStaff fills the staff and
 * default WIP and cost centre fields from a lookup dialog.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Relate.Controls;
using Relate.Collection;

namespace NorbeLor
{
	public partial class frm_NewTimeSheetDlg : frm_Master
	{
		#region RelateEvents
		/// <summary>
		/// Runs the staff lookup only when lbl_Staff is editable and the form was not opened with
		/// OpenfromClient set; otherwise it does nothing.
		/// </summary>
		private void OpenStaff()
		{
			if(lbl_Staff.ReadOnly == false)
			{
				if (OpenfromClient == false)
				{
					// The dialog is seeded with the combo's current text so the lookup can start
					// from what the user already typed.
					frm_StaffLkpBrw f = new frm_StaffLkpBrw("",0);
					f.StaffCodeAndName = cmb_Staff.Text;
					if(f.ShowDialog(this) == DialogResult.OK)
					{
						// A blank staff code leaves the combo, intStaffID and all defaults
						// unchanged even though the dialog returned OK.
						if(f.StaffCode.Trim() != "")
						{
							cmb_Staff.Text = f.StaffCodeAndName;
							cmb_Staff.Focus();
							intStaffID = f.StaffId;
							// The three default IDs come back through ref parameters. The matching
							// code strings are then resolved from the WIPAnalysis and CostCentre
							// tables, so the ID and code fields stay paired.
							objAccUnitData.GetStaffDefaults(intStaffID, ref intDefWIPID, ref intDefNonChWIPID, ref intDefCostCentreID);
							strDefWIPID = RelateFunctions.GetString("WIPAnalysis", "Code", intDefWIPID);
							strDefNonChWIPID = RelateFunctions.GetString("WIPAnalysis", "Code", intDefNonChWIPID);
							strDefCostCentreID = RelateFunctions.GetString("CostCentre", "Code", intDefCostCentreID);
						}
						
					}
					else
						boolLookup = true;

					f.Dispose();
					// The combo's item list is rebuilt from Staff Code and Name after every
					// lookup, whether or not a staff member was picked.
					RelateFunctions.PopulateDescLookUpCombo(cmb_Staff, "Staff", "Code", "Name");
				}
			}
		}

		private void lbl_Staff_Click(object sender, System.EventArgs e)
		{
			OpenStaff();
		}

		#endregion

		private void setTotalUnits()
		{
			
			double dHours1 = 0;
			double dHours2 = 0;
			double dHours3 = 0;
			double dHours4 = 0;
			double dHours5 = 0;
			double dHours6 = 0;
			double dHours7 = 0;
			double dUnits1 = 0;
			double dUnits2 = 0;
			double dUnits3 = 0;
			double dUnits4 = 0;
			double dUnits5 = 0;
			double dUnits6 = 0;
			double dUnits7 = 0;
			// dHours14 accumulates the Amount column. The timeTotalHours7 to 13 variables hold the
			// running hours-and-minutes total for Monday to Sunday respectively.
			double dHours14 = 0;
			double timeTotalHours7 = 0;
			double timeTotalHours8 = 0;
			double timeTotalHours9 = 0;
			double timeTotalHours10 = 0;
			double timeTotalHours11 = 0;
			double timeTotalHours12 = 0;
			double timeTotalHours13 = 0;

			// A null or empty-string cell is skipped for every column, so blank days add nothing
			// in either time unit mode.
			for (int i=0; i<gridView1.RowCount; i++)
			{
				if(gridView1.GetRowCellValue(i, col_Mon) != null)
				{   
					
					if(gridView1.GetRowCellValue(i, col_Mon).ToString() != "")
					{
						// In "Hours and Minutes" mode the running total and the new cell are both
						// passed through ConvertToDecimalHours before adding. The result is passed
						// back through ConvertToHoursMinutes, so the day total stays in the same
						// form as the cells.
						if(RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							dUnits1 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString());
							// Zero cells are skipped in this mode, so dHours1 keeps its last
							// value.
							if (dUnits1 != 0)
							{
							   timeTotalHours7 = RelateFunctions.ConvertToDecimalHours(timeTotalHours7) +  RelateFunctions.ConvertToDecimalHours(dUnits1);
							   timeTotalHours7 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours7);
                               dHours1 = timeTotalHours7 ; ;
							}
						}
						else
						{
							// In other unit modes the values are added directly, e.g. Monday cells
							// 2.5 and 1.25 give dHours1 = 3.75, shown as "3.75".
							dHours1 = dHours1 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString());
						}
						
					}
				}
				if(gridView1.GetRowCellValue(i, col_Tue) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Tue).ToString() != "")
					{
						  if(RelateSettings.TimeUnitType == "Hours and Minutes")
						  {
							  dUnits2 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString());
							if (dUnits2 != 0)
							{
							   timeTotalHours8 = RelateFunctions.ConvertToDecimalHours(timeTotalHours8) +  RelateFunctions.ConvertToDecimalHours(dUnits2);
							   timeTotalHours8 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours8);
					     	   dHours2 = timeTotalHours8 ; 
							}
						 }
						  else
						  {
							  dHours2 = dHours2 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString());
						  }

					}
				}
				if(gridView1.GetRowCellValue(i, col_Wed) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Wed).ToString() != "")
					{
						if(RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							  dUnits3 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString());
						      if (dUnits3 != 0)
						      {
								 timeTotalHours9 = RelateFunctions.ConvertToDecimalHours(timeTotalHours9) +  RelateFunctions.ConvertToDecimalHours(dUnits3);
								 timeTotalHours9 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours9);
                                 dHours3 = timeTotalHours9; 
						      }
						}
						else
						{
						    dHours3 = dHours3 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString());
						   }
					  
					}
				}
				if(gridView1.GetRowCellValue(i, col_Thu) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Thu).ToString() != "")
					{
						if(RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							 dUnits4 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString());
						     if (dUnits4 != 0)
						     {
								 timeTotalHours10 = RelateFunctions.ConvertToDecimalHours(timeTotalHours10) +  RelateFunctions.ConvertToDecimalHours(dUnits4);
								 timeTotalHours10 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours10);
                                 dHours4 = timeTotalHours10 ; ;
						     }
						}
						else
						{
							 dHours4 = dHours4 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString());
						
						}
                       
					}
				}

				if(gridView1.GetRowCellValue(i, col_Fri) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Fri).ToString() != "")
					{
						if(RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							 dUnits5 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString());
						     if (dUnits5 != 0)
						     {
								 timeTotalHours11 = RelateFunctions.ConvertToDecimalHours(timeTotalHours11) +  RelateFunctions.ConvertToDecimalHours(dUnits5);
								 timeTotalHours11 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours11);
                                 dHours5 = timeTotalHours11; 
						     }
						}
						else
						{
						     dHours5 = dHours5 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString());
					       
						}
                        
					}
				}
				if(gridView1.GetRowCellValue(i, col_Sat) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Sat).ToString() != "")
					{
						if(RelateSettings.TimeUnitType == "Hours and Minutes")
						{
						   dUnits6 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString());
						   if (dUnits6 != 0)
						   {
							   timeTotalHours12 = RelateFunctions.ConvertToDecimalHours(timeTotalHours12) +  RelateFunctions.ConvertToDecimalHours(dUnits6);
							   timeTotalHours12 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours12);
                               dHours6 = timeTotalHours12 ; 
						   }
						}
						else
						{
						    dHours6 = dHours6 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString());
						       
						}
					}
				}
				if(gridView1.GetRowCellValue(i, col_Sun) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Sun).ToString() != "")
					{
						if(RelateSettings.TimeUnitType == "Hours and Minutes")
						{
						    dUnits7 = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString());
						   if (dUnits7 != 0)
						   {
							   timeTotalHours13 = RelateFunctions.ConvertToDecimalHours(timeTotalHours13) +  RelateFunctions.ConvertToDecimalHours(dUnits7);
							   timeTotalHours13 = RelateFunctions.ConvertToHoursMinutes(timeTotalHours13);
                               dHours7 = timeTotalHours13; 
						   }
						}
						else
						{
							dHours7 = dHours7 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString());

						}
					}
				}
				// The Amount column is summed the same way in every unit mode, with no time
				// conversion.
				if(gridView1.GetRowCellValue(i, col_Amount) != null)
				{
					
					if(gridView1.GetRowCellValue(i, col_Amount).ToString() != "")
					{
						dHours14 = dHours14 + Convert.ToDouble(gridView1.GetRowCellValue(i, col_Amount).ToString());
						
					}
				}

            

			}

			// Day labels show the raw totals before the decimal-hours conversion further down, so
			// in "Hours and Minutes" mode they stay in that form.
			lblMon.Text = dHours1.ToString("0.00");
			lblTue.Text = dHours2.ToString("0.00");
			lblWed.Text = dHours3.ToString("0.00");
			lblThu.Text = dHours4.ToString("0.00");
			lblFri.Text = dHours5.ToString("0.00");
			lblSat.Text = dHours6.ToString("0.00");
			lblSun.Text = dHours7.ToString("0.00");
         
			
			double mon = 0;
			double tue = 0;
			double wed = 0;
			double thu = 0;
			double fri = 0;
			double sat = 0;
			double sun = 0;

			
			// When all seven accountable values are zero, every outstanding label is forced to
			// "0.00" rather than being derived from the worked hours.
			if (Convert.ToDouble(lbl_AccMon.Text) ==0 && Convert.ToDouble(lbl_AccTue.Text) ==0 && 
				Convert.ToDouble(lbl_AccWed.Text) ==0 && Convert.ToDouble(lbl_AccThu.Text) ==0 &&
				Convert.ToDouble(lbl_AccFri.Text) ==0 && Convert.ToDouble(lbl_AccSat.Text) ==0 &&
				Convert.ToDouble(lbl_AccSun.Text) ==0)
			{
				mon = 0;
				tue = 0;
				wed = 0;
				thu = 0;
				fri = 0;
				sat = 0;
				sun = 0;

				lblMonOS.Text = mon.ToString("0.00");
				lblTueOS.Text = tue.ToString("0.00");
				lblWedOS.Text = wed.ToString("0.00");
				lblThuOS.Text = thu.ToString("0.00");
				lblFriOS.Text = fri.ToString("0.00");
				lblSatOS.Text = sat.ToString("0.00");
				lblSunOS.Text = sun.ToString("0.00");

			}
			else
			{
				// Each outstanding day value comes from ConvertUnits, given the accountable value
				// for that day and the worked total for the same day.
				mon = ConvertUnits(Convert.ToDouble(lbl_AccMon.Text), dHours1);
				tue = ConvertUnits(Convert.ToDouble(lbl_AccTue.Text), dHours2);
				wed = ConvertUnits(Convert.ToDouble(lbl_AccWed.Text), dHours3);
				thu = ConvertUnits(Convert.ToDouble(lbl_AccThu.Text), dHours4);
				fri = ConvertUnits(Convert.ToDouble(lbl_AccFri.Text), dHours5);
				sat = ConvertUnits(Convert.ToDouble(lbl_AccSat.Text), dHours6);
				sun = ConvertUnits(Convert.ToDouble(lbl_AccSun.Text), dHours7);

				lblMonOS.Text = mon.ToString("0.00");
				lblTueOS.Text = tue.ToString("0.00");
				lblWedOS.Text = wed.ToString("0.00");
				lblThuOS.Text = thu.ToString("0.00");
				lblFriOS.Text = fri.ToString("0.00");
				lblSatOS.Text = sat.ToString("0.00");
				lblSunOS.Text = sun.ToString("0.00");

			}

            
			// The week total is built after the day labels are written, because the day totals are
			// overwritten here with their decimal-hour values.
			double totHours = 0;
			if(RelateSettings.TimeUnitType == "Hours and Minutes")
			{
				// Day totals are converted to decimal hours before summing and the sum converted
				// back, so minutes from different days add up as time rather than as decimals.
				dHours1 = RelateFunctions.ConvertToDecimalHours(dHours1);
				dHours2 = RelateFunctions.ConvertToDecimalHours(dHours2);
				dHours3 = RelateFunctions.ConvertToDecimalHours(dHours3);
				dHours4 = RelateFunctions.ConvertToDecimalHours(dHours4);
				dHours5 = RelateFunctions.ConvertToDecimalHours(dHours5);
				dHours6 = RelateFunctions.ConvertToDecimalHours(dHours6);
				dHours7 = RelateFunctions.ConvertToDecimalHours(dHours7);
				totHours = dHours1 + dHours2 + dHours3 + dHours4 + dHours5 + dHours6 + dHours7;
				totHours = RelateFunctions.ConvertToHoursMinutes(totHours);
			}
			else
			{
				totHours = dHours1 + dHours2 + dHours3 + dHours4 + dHours5 + dHours6 + dHours7;
			}
			lbl_TotalHours.Text = totHours.ToString("0.00");
			lblTotHours.Text = totHours.ToString("0.00");

            
			// The week's outstanding value compares lbl_AccountableHours with totHours through
			// ConvertUnits.
			double osHours = ConvertUnits(Convert.ToDouble(lbl_AccountableHours.Text), totHours);
            // Only a strictly positive result reads as "Missing Time"; zero and negative results
            // both show "Over Time".
            if (osHours > 0)
            {
                lblHours6.Text = "Missing Time";
            }else
            {
                lblHours6.Text = "Over Time";
            }
			lblOSHours.Text = osHours.ToString("0.00");
			lbl_HoursOutstanding.Text = lblOSHours.Text;
			lblTotAmt.Text = dHours14.ToString("0.00");
           

			double chTimeUnit = 0;
            // The return value of CalculateChargeable(true) is the chargeable amount used for the
            // percentages below.
            chTimeUnit = CalculateChargeable(true);
            
            double Prospects = 0;
            try
            {
                 Prospects = Convert.ToDouble(lblProspects.Text);
            } catch { }
            
           
            Prospects = RelateFunctions.Round(Prospects, 2);
            // The return value of this second call is not used.
            CalculateChargeable(false);
            
            // The label is set to the value read and rounded before the CalculateChargeable(false)
            // call.
            lblProspects.Text = Prospects.ToString("0.00");
           
			double chTimePer = 0;
			// With a zero week total the percentage labels are left as they were, which avoids
			// dividing by zero.
			if(totHours != 0)
			{
				if(RelateSettings.TimeUnitType == "Hours and Minutes")
				{
					if(chTimeUnit != 0)
					{
						// Both operands are converted to decimal hours first, so the ratio is
						// taken on time rather than on hours-and-minutes figures.
						chTimePer = RelateFunctions.ConvertToDecimalHours(chTimeUnit) * 100 /  RelateFunctions.ConvertToDecimalHours(totHours);
						chTimePer = RelateFunctions.Round(chTimePer, 2);
						lblChrPer.Text = chTimePer.ToString("0.00") + "%";
						lblNonChrPer.Text = (100 - chTimePer).ToString("0.00") + "%";
					}
					else
					{
						lblChrPer.Text = "0.00%";
						lblNonChrPer.Text = "100.00%";
					}
				}
				else
				{
					if(chTimeUnit != 0)
					{
						// Example: chTimeUnit 30 and totHours 40 give 75.00%, so the label shows
						// "75.00%" and the non-chargeable label shows "25.00%".
						chTimePer = chTimeUnit * 100 /  totHours;
						chTimePer = RelateFunctions.Round(chTimePer, 2);
						lblChrPer.Text = chTimePer.ToString("0.00") + "%";
						lblNonChrPer.Text = (100 - chTimePer).ToString("0.00") + "%";
					}
					else
					{
						lblChrPer.Text = "0.00%";
						lblNonChrPer.Text = "100.00%";
					}
       
				}
				
			}
			
			
		}

		/// <summary>
		/// Returns the day column of row i holding a nonzero value. Days are checked Monday to
		/// Sunday and each later hit replaces the earlier one, so with several nonzero days the
		/// last of them, e.g. Sunday over Monday, is returned.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn getUnitColumn(int i)
		{
			DevExpress.XtraGrid.Columns.GridColumn col =null;
			try
			{
				
			
				if(gridView1.GetRowCellValue(i, col_Mon) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString()) != 0)
					{
						col = col_Mon;
					}
					
				}
				if(gridView1.GetRowCellValue(i, col_Tue) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString()) != 0)
					{
						col = col_Tue;
					}
					
				}
				if(gridView1.GetRowCellValue(i, col_Wed) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString()) != 0)
					{
						col = col_Wed;
					}
					
				}
				if(gridView1.GetRowCellValue(i, col_Thu) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString()) != 0)
					{
						col = col_Thu;
					}
					
				}
				if(gridView1.GetRowCellValue(i, col_Fri) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString()) != 0)
					{
						col = col_Fri;
					}
					
				}
				if(gridView1.GetRowCellValue(i, col_Sat) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString()) != 0)
					{
						col = col_Sat;
					}

					
				}
				if(gridView1.GetRowCellValue(i, col_Sun) != null)
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString()) != 0)
					{
						col = col_Sun;
					}
					
				}
				// The result is null when no day cell in the row is nonzero.
				return col;
			}
			catch
			{
				return null;
			}

		}

		/// <summary>
		/// Sums the nonzero day cells of row i after passing each one through GetTimeUnits with the
		/// current TimeUnitType. If a conversion throws, the sum reached so far is returned.
		/// </summary>
		private double getTotalUnits(int i)
		{
			double Hours =0;
            double Hours1 = 0;
			try
			{
				
			
			
				// Emptiness is tested on GetCellValue, while the zero test reads
				// gridView1.GetRowCellValue directly.
				if(GetCellValue(i, col_Mon) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString()) != 0)
					{
						// Each day's value is converted separately before being added, so the
						// total is a sum of converted units rather than a converted sum.
						Hours1 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Mon)));
						Hours = Hours + Hours1;
					}
					
				}
				if(GetCellValue(i, col_Tue) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString()) != 0)
					{
						double dHours2 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Tue)));
						Hours = Hours + dHours2;
					}
					
				}
				if(GetCellValue(i, col_Wed) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString()) != 0)
					{
						double dHours3 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Wed)));
						Hours = Hours + dHours3;
					}
					
				}
				if(GetCellValue(i, col_Thu) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString()) != 0)
					{
						double dHours4 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Thu)));
						Hours = Hours + dHours4;
					}
					
				}
				if(GetCellValue(i, col_Fri) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString()) != 0)
					{
						double dHours5 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Fri)));
						Hours = Hours + dHours5;
					}
					
				}
				if(GetCellValue(i, col_Sat) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString()) != 0)
					{
						double dHours6 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Sat)));
						Hours = Hours + dHours6;
					}
					
				}
				if(GetCellValue(i, col_Sun) != "")
				{
					if(Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString()) != 0)
					{
						double dHours7 = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,Convert.ToDouble(GetCellValue(i, col_Sun)));
						Hours = Hours + dHours7;
					}
					
				}
				return Hours;
			}
			catch
			{
				// Empty days are skipped above, as setTotalUnits skips them, so a blank day does
				// not end the sum before the days after it.
				return Hours;
			}
		}
		
	}
}
