/*
 * Implements the timesheet dialog's totals, unit conversion, row pricing, display toggles and
 * record locking. CalculateChargeable walks every grid row once, sums each weekday column for
 * either the chargeable or the non-chargeable rows, writes the sums to the summary labels and
 * returns the week total. txt_grdWIPDr_ValueChanging re-prices the focused row when its WIP code
 * changes, writing rate, amount and net amount back into the grid through ActiveRowObj. GetUnits
 * and CalculateUnits turn clock values into the unit type set in RelateSettings.TimeUnitType.
 * SetLock and ReleaseLock build the same lock code from staff, batch and year prefix, and SetLock
 * stores those three values in fields for the later release.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace NorbeLor
{
    public partial class frm_NewTimeSheetDlg : frm_Master
    {
        /// <summary>
        /// Chargeable rows are those with a non-empty client code and non-chargeable rows are those
        /// without one, so calling this once with each flag covers every row exactly once. Per day,
        /// "Hours and Minutes" totals are kept in dblTempXxx, rebuilt through ConvertToDecimalHours
        /// and ConvertToHoursMinutes on each addition and copied into dblTempXxx2; every other unit
        /// type adds the raw cell value straight into dblTempXxx2. For example, in decimal hours,
        /// Monday cells 7.5 and 0.25 on two chargeable rows give lblMonChr "7.75".
        /// </summary>
        private double CalculateChargeable(bool chargeable)
        {
            double dblMon = 0, dblTue = 0, dblWed = 0, dblThu = 0, dblFri = 0, dblSat = 0, dblSun = 0, dblTemp = 0,dblTempMon = 0, dblTempTue = 0, dblTempWed = 0, dblTempThu = 0, dblTempFri = 0, dblTempSat = 0, dblTempSun = 0;
            // dblProspectAmount is a class field, not a local, so it is reset here and ends up
            // holding only this call's prospect total; lblProspects is overwritten by whichever
            // call runs last.
            dblProspectAmount = 0;
            string strTemp = "";
            bool boolIsProspect = false;
            double dblTempMon2 = 0, dblTempTue2 = 0, dblTempWed2 = 0, dblTempThu2 = 0, dblTempFri2 = 0, dblTempSat2 = 0, dblTempSun2 = 0;

            try
            {
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    if (chargeable)
                    {
                        // Chargeable mode skips rows whose client is DBNull or an empty string.
                        if(gridView1.GetRowCellValue(i, col_Client) == System.DBNull.Value) continue;
                        if(gridView1.GetRowCellValue(i, col_Client).ToString() == "") continue;
                    }
                    else
                    {
                        // Non-chargeable mode keeps rows whose client is DBNull or empty and skips
                        // every row that has a client code.
                        if(gridView1.GetRowCellValue(i, col_Client) == System.DBNull.Value) {}
                        else
                        {
                            if (gridView1.GetRowCellValue(i, col_Client).ToString() != "") continue;
                        }
                    }


                    // A DBNull client turns into "" here, so non-chargeable rows pass an empty
                    // code to IsProspect.
                    strTemp = gridView1.GetRowCellValue(i, col_Client).ToString().Trim();
                    // Prospect detection only runs when the PostProspectWIP setting is exactly
                    // "Yes"; otherwise boolIsProspect stays false and no prospect time is counted.
                    if (RelateSettings.PostProspectWIP == "Yes")
                    {
                        boolIsProspect = IsProspect(strTemp);
                    }

                    if (gridView1.GetRowCellValue(i, col_Mon) != null)
                    {
                        if (gridView1.GetRowCellValue(i, col_Mon).ToString() != "")
                        {
                            // In "Hours and Minutes" mode a zero cell is skipped outright; in the
                            // other modes zeros are added, which leaves the total unchanged.
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblMon = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString());

                                if (dblMon != 0)
                                {
                                    // The running total and the new cell value are both converted
                                    // to decimal hours before adding, and the sum is converted
                                    // back, so the stored total stays in the same
                                    // hours-and-minutes form as the cells.
                                    dblTempMon = (RelateFunctions.ConvertToDecimalHours(dblTempMon)) + (RelateFunctions.ConvertToDecimalHours(dblMon));
                                    dblTempMon = RelateFunctions.ConvertToHoursMinutes(dblTempMon);
                                    dblTempMon2 = dblTempMon;
                                    // The prospect total gets the converted cell value added
                                    // directly, not the running day total, so it accumulates
                                    // across all seven days of every prospect row.
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblMon));
                                }
                            }
                            else
                            {
                                // Outside "Hours and Minutes" mode the cell value is added as a
                                // plain number with no conversion.
                                dblTempMon2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Mon).ToString());
                            }

                        }
                    }

                    if (gridView1.GetRowCellValue(i, col_Tue) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Tue).ToString() != "")
                        {
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblTue = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString());
                                if (dblTue != 0)
                                {
                                    dblTempTue = (RelateFunctions.ConvertToDecimalHours(dblTempTue)) + (RelateFunctions.ConvertToDecimalHours(dblTue));
                                    dblTempTue = RelateFunctions.ConvertToHoursMinutes(dblTempTue);
                                    dblTempTue2 = dblTempTue;
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblTue));

                                }
                            }
                            else
                            {
                                dblTempTue2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Tue).ToString());
                            }
                        }
                    }

                    if (gridView1.GetRowCellValue(i, col_Wed) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Wed).ToString() != "")
                        {
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblWed = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString());
                                if (dblWed != 0)
                                {
                                    dblTempWed = (RelateFunctions.ConvertToDecimalHours(dblTempWed)) + (RelateFunctions.ConvertToDecimalHours(dblWed));
                                    dblTempWed = RelateFunctions.ConvertToHoursMinutes(dblTempWed);
                                    dblTempWed2 = dblTempWed;
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblWed));
                                }
                            }
                            else
                            {
                                dblTempWed2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Wed).ToString());
                            }
                        }
                    }

                    if (gridView1.GetRowCellValue(i, col_Thu) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Thu).ToString() != "")
                        {
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblThu = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString());
                                if (dblThu != 0)
                                {
                                    dblTempThu = (RelateFunctions.ConvertToDecimalHours(dblTempThu)) + (RelateFunctions.ConvertToDecimalHours(dblThu));
                                    dblTempThu = RelateFunctions.ConvertToHoursMinutes(dblTempThu);
                                    dblTempThu2 = dblTempThu;
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblThu));
                                }
                            }
                            else
                            {
                                dblTempThu2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Thu).ToString());
                            }
                        }
                    }

                    if (gridView1.GetRowCellValue(i, col_Fri) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Fri).ToString() != "")
                        {
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblFri = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString());
                                if (dblFri != 0)
                                {
                                    dblTempFri = (RelateFunctions.ConvertToDecimalHours(dblTempFri)) + (RelateFunctions.ConvertToDecimalHours(dblFri));
                                    dblTempFri = RelateFunctions.ConvertToHoursMinutes(dblTempFri);
                                    dblTempFri2 = dblTempFri;
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblFri));
                                }
                            }
                            else
                            {
                                dblTempFri2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Fri).ToString());
                            }
                        }
                    }

                    if (gridView1.GetRowCellValue(i, col_Sat) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Sat).ToString() != "")
                        {
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblSat = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString());
                                if (dblSat != 0)
                                {
                                    dblTempSat = (RelateFunctions.ConvertToDecimalHours(dblTempSat)) + (RelateFunctions.ConvertToDecimalHours(dblSat));
                                    dblTempSat = RelateFunctions.ConvertToHoursMinutes(dblTempSat);
                                    dblTempSat2 = dblTempSat;
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblSat));
                                }
                            }
                            else
                            {
                                dblTempSat2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sat).ToString());
                            }
                        }
                    }

                    if (gridView1.GetRowCellValue(i, col_Sun) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Sun).ToString() != "")
                        {
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                            {
                                dblSun = Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString());
                                if (dblSun != 0)
                                {
                                    dblTempSun = (RelateFunctions.ConvertToDecimalHours(dblTempSun)) + (RelateFunctions.ConvertToDecimalHours(dblSun));
                                    dblTempSun = RelateFunctions.ConvertToHoursMinutes(dblTempSun);
                                    dblTempSun2 = dblTempSun;
                                    if (boolIsProspect) dblProspectAmount += RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblSun));
                                }
                            }
                            else
                            {
                                dblTempSun2 += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString());
                                if (boolIsProspect) dblProspectAmount += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Sun).ToString());
                            }
                        }
                    }

                    // The row amounts are added into dblTemp, which this method does not return or
                    // display.
                    if (gridView1.GetRowCellValue(i, col_Amount) != System.DBNull.Value)
                    {
                        if (gridView1.GetRowCellValue(i, col_Amount).ToString() != "")
                        {
                            dblTemp += Convert.ToDouble(gridView1.GetRowCellValue(i, col_Amount).ToString());
                        }
                    }
                }
            }
            catch { } 
            
            // Each day total and the prospect total are rounded to two decimals before display and
            // before the week total is summed.
            dblTempMon2 = RelateFunctions.Round(dblTempMon2, 2);
            dblTempTue2 = RelateFunctions.Round(dblTempTue2, 2);
            dblTempWed2 = RelateFunctions.Round(dblTempWed2, 2);
            dblTempThu2 = RelateFunctions.Round(dblTempThu2, 2);
            dblTempFri2 = RelateFunctions.Round(dblTempFri2, 2);
            dblTempSat2 = RelateFunctions.Round(dblTempSat2, 2);
            dblTempSun2 = RelateFunctions.Round(dblTempSun2, 2);
            dblProspectAmount = RelateFunctions.Round(dblProspectAmount, 2);

            // The flag decides which label row receives the totals, so the chargeable and
            // non-chargeable summaries never overwrite each other.
            if (chargeable)
            {
                lblMonChr.Text = dblTempMon2.ToString("0.00");
                lblTueChr.Text = dblTempTue2.ToString("0.00");
                lblWedChr.Text = dblTempWed2.ToString("0.00");
                lblThuChr.Text = dblTempThu2.ToString("0.00");
                lblFriChr.Text = dblTempFri2.ToString("0.00");
                lblSatChr.Text = dblTempSat2.ToString("0.00");
                lblSunChr.Text = dblTempSun2.ToString("0.00");
            }
            else
            {
                lblMonNonChr.Text = dblTempMon2.ToString("0.00");
                lblTueNonChr.Text = dblTempTue2.ToString("0.00");
                lblWedNonChr.Text = dblTempWed2.ToString("0.00");
                lblThuNonChr.Text = dblTempThu2.ToString("0.00");
                lblFriNonChr.Text = dblTempFri2.ToString("0.00");
                lblSatNonChr.Text = dblTempSat2.ToString("0.00");
                lblSunNonChr.Text = dblTempSun2.ToString("0.00");
            }

            lblProspects.Text = dblProspectAmount.ToString("0.00");
            double dblTimeSheetTotal = 0;

            // In "Hours and Minutes" mode the seven day totals are converted to decimal hours,
            // added, and converted back once, so minutes carry across days instead of being added
            // as decimal fractions.
            if (RelateSettings.TimeUnitType == "Hours and Minutes")
            {
                dblTempMon2 = RelateFunctions.ConvertToDecimalHours(dblTempMon2);
                dblTempTue2 = RelateFunctions.ConvertToDecimalHours(dblTempTue2);
                dblTempWed2 = RelateFunctions.ConvertToDecimalHours(dblTempWed2);
                dblTempThu2 = RelateFunctions.ConvertToDecimalHours(dblTempThu2);
                dblTempFri2 = RelateFunctions.ConvertToDecimalHours(dblTempFri2);
                dblTempSat2 = RelateFunctions.ConvertToDecimalHours(dblTempSat2);
                dblTempSun2 = RelateFunctions.ConvertToDecimalHours(dblTempSun2);

                dblTimeSheetTotal = dblTempMon2 + dblTempTue2 + dblTempWed2 + dblTempThu2 + dblTempFri2 + dblTempSat2 + dblTempSun2;
                dblTimeSheetTotal = RelateFunctions.ConvertToHoursMinutes(dblTimeSheetTotal);
            }
            else
            {
                // Other unit types are plain numbers, so the week total is a direct sum; for
                // example 7.75 + 8 + 0 + 0 + 0 + 0 + 0 returns 15.75.
                dblTimeSheetTotal = dblTempMon2 + dblTempTue2 + dblTempWed2 + dblTempThu2 + dblTempFri2 + dblTempSat2 + dblTempSun2;
            }

            dblTimeSheetTotal = RelateFunctions.Round(dblTimeSheetTotal, 2);

            return dblTimeSheetTotal;
        }

        /// <summary>
        /// Returns dbl1 minus dbl2 in the current unit type. In "Hours and Minutes" mode the
        /// subtraction goes through decimal hours and the result is converted back; otherwise it is
        /// a plain subtraction.
        /// </summary>
        private double ConvertUnits(double dbl1, double dbl2)
        {
            double dblTemp = 0;

            if (RelateSettings.TimeUnitType == "Hours and Minutes")
            {
                dblTemp = (RelateFunctions.ConvertToDecimalHours(dbl1)) - (RelateFunctions.ConvertToDecimalHours(dbl2));
                dblTemp = RelateFunctions.ConvertToHoursMinutes(dblTemp);
            }
            else
            {
                dblTemp = dbl1 - dbl2;
            }
            return dblTemp;
        }

        /// <summary>
        /// The dialog stops being TopMost as soon as the mouse moves over the form, so other
        /// windows can come in front of it after that.
        /// </summary>
        private void frm_NewTimeSheetDlg_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.TopMost) this.TopMost = false;

        }

        /// <summary>
        /// Does the same as the form's MouseMove handler for movement over the top panel, which
        /// receives its own mouse events.
        /// </summary>
        private void pnl_Top_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.TopMost) this.TopMost = false;
        }

        /// <summary>
        /// Fires while the WIP cell of the focused row is changing, so the incoming code is read
        /// from e.NewValue rather than from the grid cell. Each early return leaves the row's
        /// current price untouched. All exceptions are swallowed, so a failed lookup just leaves
        /// the row unpriced.
        /// </summary>
        private void txt_grdWIPDr_ValueChanging(object sender, ChangingEventArgs e)
        {
            try
            {
                // The form is marked as changed before any guard, so even an edit that is not
                // priced counts as a change.
                boolControlChanged = true;
                ActiveRowObj.Connection = RelateVariables.Conn;
                ActiveRowObj.StaffID = intStaffID;
                int intFocusedRowHandle = 0;
                intFocusedRowHandle = gridView1.FocusedRowHandle;
                // A negative FocusedRowHandle means no data row is focused, so there is no row to
                // price.
                if (intFocusedRowHandle < 0) return;
                if (e.NewValue == null) return;
                if (GetCellValue(intFocusedRowHandle, col_Rate) == "0") return;
                // A lone "-" or "." in units, rate amount or amount is an entry still in progress
                // that cannot be converted to a number yet.
                if (GetCellValue(intFocusedRowHandle, col_Units) == "-") return;
                if (GetCellValue(intFocusedRowHandle, col_Units) == ".") return;
                if (GetCellValue(intFocusedRowHandle, col_RateAmount) == "-") return;
                if (GetCellValue(intFocusedRowHandle, col_RateAmount) == ".") return;
                if (GetCellValue(intFocusedRowHandle, col_Amount) == "-") return;
                if (GetCellValue(intFocusedRowHandle, col_Amount) == ".") return;
                // ClientID is set from the row's client code, or 0 when it is empty, before the
                // empty-WIP check; an empty new WIP value still updates ClientID.
                if (GetCellValue(intFocusedRowHandle, col_Client) != "")
                {
                    ActiveRowObj.ClientID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
                }
                else
                {
                    ActiveRowObj.ClientID = 0;
                }
                if (e.NewValue.ToString() == "") return;
                ActiveRowObj.WIPDrID = RelateFunctions.GetID("WIPAnalysis", "Code", e.NewValue.ToString());
                if (GetCellValue(intFocusedRowHandle, col_Units) == "") return;
                if (GetCellValue(intFocusedRowHandle, col_Rate) == "") return;
                // The rate cell must be exactly one digit after trimming, or the handler returns;
                // since "0" was rejected above, RateID can only be 1 through 9.
                if (GetCellValue(intFocusedRowHandle, col_Rate).ToString().Trim().Length == 1)
                {
                    if (!Char.IsDigit(Convert.ToChar(GetCellValue(intFocusedRowHandle, col_Rate).ToString().Trim()))) return;
                }
                else return;
                ActiveRowObj.RateID = Convert.ToInt32(GetCellValue(intFocusedRowHandle, col_Rate));
                // The job lookup uses ClientID, so the client has to be resolved before this line;
                // an empty job gives JobID 0.
                if (GetCellValue(intFocusedRowHandle, col_Job).ToString() != "") ActiveRowObj.JobID = RelateFunctions.GetJobID(ActiveRowObj.ClientID, "Code", GetCellValue(intFocusedRowHandle, col_Job).ToString());
                else ActiveRowObj.JobID = 0;

                double dblTempRateAmount = 0;
                // The base rate comes from ActiveRowObj and is then passed with client, WIP and
                // job to CalculateRateAmount, whose result is what the grid shows.
                dblTempRateAmount = ActiveRowObj.GetRateAmout(false);
                double dblTempRateAmount2 = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID, ActiveRowObj.WIPDrID, ActiveRowObj.JobID, dblTempRateAmount);

                gridView1.SetRowCellValue(intFocusedRowHandle, col_RateAmount, dblTempRateAmount2);

                if (GetCellValue(intFocusedRowHandle, col_Units) != "")
                {

                    // The amount is the rate times the units after GetTimeUnits converts them for
                    // the current unit type. For example, rate 100 and a converted 1.5 units give
                    // 150. The same rounded value goes into both Amount and NetAmount.
                    double dblAmount = dblTempRateAmount2 * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(intFocusedRowHandle, col_Units)));
                    gridView1.SetRowCellValue(intFocusedRowHandle, col_Amount, RoundOffCurrency(dblAmount));
                    gridView1.SetRowCellValue(intFocusedRowHandle, col_NetAmount, RoundOffCurrency(dblAmount));

                }

            }
            catch { }

        }

        /// <summary>
        /// Keeps ActiveRowObj.TranDate in step with the week-start label. Text that does not parse
        /// as a date becomes DateTime.MinValue, which is also what Convert.ToDateTime(null)
        /// returns.
        /// </summary>
        private void lbl_WeekStart_TextChanged(object sender, EventArgs e)
        {
            if (ActiveRowObj != null)
            {
                string strDate = lbl_WeekStart.Text;
                DateTime dtDate = Convert.ToDateTime(null);
                try
                {
                    dtDate = Convert.ToDateTime(strDate);
                }
                catch
                {
                    dtDate = Convert.ToDateTime(null);
                }
                ActiveRowObj.TranDate = dtDate;
            }
        }

        /// <summary>
        /// Editing the reference number only marks the form as changed.
        /// </summary>
        private void txt_RefNo_TextChanged(object sender, EventArgs e)
        {
            boolControlChanged = true;
        }

        /// <summary>
        /// Setting VisibleIndex to -1 hides the Saturday and Sunday columns, and the freed space
        /// goes to the WIP, job, name and narration columns. Unchecking re-inserts Saturday right
        /// after Friday and Sunday after Saturday, shrinks the WIP and job columns back, and calls
        /// ResizeDialog to refit the form.
        /// </summary>
        private void chkHideWeekend_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHideWeekend.Checked)
            {
                pnlWeekEndSummary.Visible = false;
                col_Sat.VisibleIndex = -1;
                col_Sun.VisibleIndex = -1;
                col_WIPDr.Width = 90;
                col_Job.Width = 90;
                col_Name.Width = 135;
                col_Narration.Width = 135;
            }
            else
            {
                pnlWeekEndSummary.Visible = true;
                col_Sat.VisibleIndex = col_Fri.VisibleIndex + 1;
                col_Sun.VisibleIndex = col_Sat.VisibleIndex + 1;
                col_WIPDr.Width = 46;
                col_Job.Width = 46;

            }

            ResizeDialog();
        }

        /// <summary>
        /// Reads the stored weekend setting from the current user's registry hive. It returns "No"
        /// when the subkey does not exist, and otherwise returns the ShowWeekend value as text.
        /// </summary>
        public static string GetHideWeekEndRegistry()
        {
            string strHideWeekEnd = "No";
            Microsoft.Win32.RegistryKey key;
            key = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey myreg = key.OpenSubKey(@"Software\Relate Software\NorbeLor\\ShowWeekend");

            if (myreg != null) strHideWeekEnd = myreg.GetValue("ShowWeekend").ToString();

            key.Close();
            return strHideWeekEnd;
        }

        /// <summary>
        /// An empty argument writes nothing. Otherwise CreateSubKey opens the subkey, or creates it
        /// if needed, and stores the text under ShowWeekend.
        /// </summary>
        public static void SetHideWeekEndRegistry(string strYesNo)
        {
            if (strYesNo.Length > 0)
            {
                Microsoft.Win32.RegistryKey key;
                key = Microsoft.Win32.Registry.CurrentUser;
                Microsoft.Win32.RegistryKey myreg = key.CreateSubKey(@"Software\Relate Software\NorbeLor\\ShowWeekend");
                myreg.SetValue("ShowWeekend", strYesNo);
                key.Close();
            }
        }

        /// <summary>
        /// Checking the review box fills in the logged-on staff name and today's short date and
        /// shows the four review controls. Unchecking only hides them and leaves their text in
        /// place. Either way the form is marked as changed.
        /// </summary>
        private void chkRev_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRev.Checked)
            {
                txtRevBy.Text = RelateVariables.LogonUser.StaffName;
                txtRevOn.Text = DateTime.Now.ToShortDateString();
                lblRevBy.Visible = true;
                lblRevOn.Visible = true;
                txtRevBy.Visible = true;
                txtRevOn.Visible = true;

            }
            else
            {
                lblRevBy.Visible = false;
                lblRevOn.Visible = false;
                txtRevBy.Visible = false;
                txtRevOn.Visible = false;
            }
            boolControlChanged = true;
        }

        /// <summary>
        /// Reads Rate11 through Rate19 for the current staff member and counts how many are greater
        /// than zero. It returns true when at most one rate is positive, which includes the case
        /// where none are.
        /// </summary>
        private bool IsOneChargeOutRate()
        {
            bool boolIsOne = false;
            string strSQL = "";
            int intRateCounter = 0;
            double dblRateCounter1 = 0;
            double dblRateCounter2 = 0;
            double dblRateCounter3 = 0;
            double dblRateCounter4 = 0;
            double dblRateCounter5 = 0;
            double dblRateCounter6 = 0;
            double dblRateCounter7 = 0;
            double dblRateCounter8 = 0;
            double dblRateCounter9 = 0;

            SqlDataReader objSQLDataReader = null;
            // The staff ID is an int converted to text, so only digits are put into the SQL
            // string.
            strSQL = @"Select Rate11,Rate12,Rate13,Rate14,Rate15,Rate16,Rate17,Rate18,Rate19 from Staff where ID=" + intStaffID.ToString();
            SqlConnection objSQLConn = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand objSQLCommand = new SqlCommand(strSQL, objSQLConn);

            try
            {
                if (objSQLConn.State == ConnectionState.Open)
                {
                    objSQLConn.Close();
                }
                objSQLConn.Open();
                objSQLDataReader = objSQLCommand.ExecuteReader();
                // The break leaves the whole read loop as soon as a second positive rate is seen.
                // For example, Rate11 = 0, Rate12 = 80 and Rate13 = 95 stops at Rate13 with a
                // count of 2, and the method returns false.
                while (objSQLDataReader.Read())
                {
                    dblRateCounter1 = Convert.ToDouble(objSQLDataReader["Rate11"]);
                    if (dblRateCounter1 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter2 = Convert.ToDouble(objSQLDataReader["Rate12"]);
                    if (dblRateCounter2 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter3 = Convert.ToDouble(objSQLDataReader["Rate13"]);
                    if (dblRateCounter3 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter4 = Convert.ToDouble(objSQLDataReader["Rate14"]);
                    if (dblRateCounter4 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter5 = Convert.ToDouble(objSQLDataReader["Rate15"]);
                    if (dblRateCounter5 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter6 = Convert.ToDouble(objSQLDataReader["Rate16"]);
                    if (dblRateCounter6 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter7 = Convert.ToDouble(objSQLDataReader["Rate17"]);
                    if (dblRateCounter7 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter8 = Convert.ToDouble(objSQLDataReader["Rate18"]);
                    if (dblRateCounter8 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                    dblRateCounter9 = Convert.ToDouble(objSQLDataReader["Rate19"]);
                    if (dblRateCounter9 > 0) intRateCounter = intRateCounter + 1;
                    if (intRateCounter > 1)
                    {
                        break;
                    }
                }

                objSQLDataReader.Close();
                objSQLConn.Close();
                objSQLConn.Dispose();
                objSQLCommand.Dispose();
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Read ClientMapping", ex.Message);
                objSQLConn.Close();
                objSQLConn.Dispose();
                objSQLCommand.Dispose();
            }

            if (intRateCounter > 1) boolIsOne = false; else boolIsOne = true;

            return boolIsOne;
        }

        /// <summary>
        /// Scans the seven days starting at dtWeekStartDate for the weekday named by the grid
        /// column name passed in, such as "col_Wed". For example, a week that starts on a Saturday
        /// with "col_Mon" stops at i = 2. A name that matches no branch never breaks and returns
        /// the start date plus six days.
        /// </summary>
        private DateTime WeekDate(DateTime dtWeekStartDate, string strDay)
        {
            DateTime findDate = new DateTime(1, 1, 1);
            for (int i = 0; i <= 6; i++)
            {
                findDate = dtWeekStartDate.AddDays(i);
                if (strDay == "col_Mon")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Monday) break;
                }
                else if (strDay == "col_Tue")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Tuesday) break;
                }
                else if (strDay == "col_Wed")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Wednesday) break;
                }
                else if (strDay == "col_Thu")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Thursday) break;
                }
                else if (strDay == "col_Fri")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Friday) break;
                }
                else if (strDay == "col_Sat")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Saturday) break;
                }
                else if (strDay == "col_Sun")
                {
                    if (findDate.DayOfWeek == DayOfWeek.Sunday) break;
                }
            }
            return findDate;
        }

        /// <summary>
        /// Returns the weekday name, such as "Tuesday", of the first of the seven days from the
        /// week start that passes IsCurrentYearDate, or "" if none of them does.
        /// </summary>
        private string GatCurrentDay(DateTime dtWeekStartDate)
        {
            string strReturn = "";
            DateTime findDate = new DateTime(1, 1, 1);
            for (int i = 0; i <= 6; i++)

            {
                findDate = dtWeekStartDate.AddDays(i);
                if (IsCurrentYearDate(findDate))
                {
                    strReturn = findDate.DayOfWeek.ToString();
                    break;
                }
                else
                {
                    strReturn = "";
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Records which row is under the pointer in RowHandle and starts timer1; the tooltip
        /// itself is shown in timer1_Tick.
        /// </summary>
        private void grd_TimeSheet_MouseMove(object sender, MouseEventArgs e)
        {
            System.Drawing.Point ptPoint = new System.Drawing.Point(e.X, e.Y);
            GridHitInfo info = gridView1.CalcHitInfo(ptPoint);
            RowHandle = info.RowHandle;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // RowHandle is negative when the pointer is not over a data row, and then the
                // tooltip is switched off.
                if (RowHandle >= 0)
                {
                    string strToolTip="";
                    strToolTip = gridView1.GetRowCellValue(RowHandle, col_WIPDesc).ToString();
                    // The tooltip appears only when the row's WIP description is not blank. A null
                    // cell makes ToString throw, and the empty catch below ignores that tick.
                    if (strToolTip.Trim() != "")
                    {
                        strToolTip = "WIP Description : " + strToolTip;
                        toolTip1.SetToolTip(grd_TimeSheet, strToolTip);
                        toolTip1.Active = true;
                    }
                    else
                    {
                        toolTip1.Active = false;
                    }
                }
                else
                {
                    toolTip1.Active = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The grid's resize, column-width change and load events all call ResizeDialog so the form
        /// is refitted to the grid's current layout.
        /// </summary>
        private void grd_TimeSheet_Resize(object sender, EventArgs e)
        {
            ResizeDialog();
        }

        private void gridView1_ColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs e)
        {
            ResizeDialog();
        }

        private void grd_TimeSheet_Load(object sender, EventArgs e)
        {
            ResizeDialog();
        }

        private bool IsValidStartFinishEntry(System.Data.DataTable dtTemp, DateTime dtTempStart, DateTime dtTempFinish, int intTempID)
        {
            return true;
        }

        /// <summary>
        /// Returns Val as a double, or 0 when the conversion throws.
        /// </summary>
        private double SetDoubleValue(object Val)
        {
            double dblReturn = 0;
            try
            {
                dblReturn = Convert.ToDouble(Val);
            }
            catch { }
            return dblReturn;
        }

        /// <summary>
        /// Returns Val as a DateTime, or DateTime.MinValue (1 January of year 1) when the
        /// conversion throws.
        /// </summary>
        private DateTime SetDateTimeValue(object Val)
        {
            DateTime dtReturn = new DateTime(1, 1, 1);
            try
            {
                dtReturn = Convert.ToDateTime(Val);
            }
            catch { }
            return dtReturn;
        }

        /// <summary>
        /// Returns Val as an int, or 0 when the conversion throws.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int intReturn = 0;
            try
            {
                intReturn = Convert.ToInt32(Val);
            }
            catch { }
            return intReturn;
        }

        /// <summary>
        /// Converts a value whose fractional part holds minutes into the configured unit type.
        /// "Hours and Minutes" returns the value unchanged, zero returns zero, and a unit type that
        /// matches neither named branch also returns 0. The sign is set aside, the magnitude is
        /// converted, and the sign is put back.
        /// </summary>
        private double GetUnits(double dblValue)
        {
            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                return dblValue;
            else if (dblValue == 0)
                return 0;
            else
            {
                double dblUnits = 0;

                if (RelateSettings.TimeUnitType == "Decimal Hours")
                {
                    bool boolIsNeg = false;
                    if (dblValue < 0) boolIsNeg = true;

                    dblValue = Math.Abs(dblValue);
                    double dblValue1 = Math.Floor(dblValue);
                    double dblValue2 = dblValue - dblValue1;
                    // ToString("f") rounds the fractional part to two decimals before it is parsed
                    // back, so 0.30000000001 becomes 0.30.
                    dblValue2 = SetDoubleValue(dblValue2.ToString("f"));

                    if (dblValue2 != 0)
                    {
                        // The two-digit minute fraction is turned into a fraction of an hour. For
                        // example, 1.30 splits into 1 and 0.30, and 1 + (0.30 / 60) * 100 gives
                        // 1.5 decimal hours.
                        dblValue1 = dblValue1 + ((dblValue2 / 60) * 100);
                        if (boolIsNeg)
                            dblUnits = -dblValue1;
                        else
                            dblUnits = dblValue1;
                    }
                    else
                    {
                        if (boolIsNeg)
                            dblUnits = -dblValue1;
                        else
                            dblUnits = dblValue1;
                    }
                }
                else if (RelateSettings.TimeUnitType == "Time Units")
                {
                    bool boolIsNeg = false;
                    if (dblValue < 0) boolIsNeg = true;

                    dblValue = Math.Abs(dblValue);
                    // convert time to minutes.
                    double dblValueInMinutes = (Math.Floor(dblValue) * 60) + ((dblValue - Math.Floor(dblValue)) * 100);
                    // The sign is restored on the minute count before dividing, so a negative
                    // input gives negative units.
                    if (boolIsNeg) dblValueInMinutes = -dblValueInMinutes;
                    // convert minutes to units
                    if (RelateSettings.MinutesPerTimeUnit != 0) dblUnits = dblValueInMinutes / RelateSettings.MinutesPerTimeUnit;
                }

                return dblUnits;
            }
        }

        /// <summary>
        /// Builds the elapsed time as hours.minutes text, converts it for the unit type, passes it
        /// through GetUnits, rounds to two decimals and clamps negatives to 0. For example, 09:00
        /// to 10:05 gives "1.05".
        /// </summary>
        private double CalculateUnits(DateTime dtTempStart, DateTime dtTempFinish)
        {
            try
            {
                TimeSpan tsDiff = dtTempFinish - dtTempStart;
                string strTemp = "";
                // Single-digit minutes get a leading zero so that 5 minutes reads ".05" and not
                // ".5", which would stand for 50 minutes.
                if (tsDiff.Minutes.ToString().Length == 1) strTemp = "0";
                // Only the Hours and Minutes components of the TimeSpan are used, so a span of 25
                // hours is built as "1.00". A finish before the start gives either negative parts
                // that do not parse, returning 0 from the catch, or a negative value clamped to 0.
                string strValue = tsDiff.Hours.ToString() + "." + strTemp + tsDiff.Minutes.ToString();
                double dblUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(strValue));
                dblUnits = RelateFunctions.Round(GetUnits(dblUnits), 2);
                if (dblUnits < 0) dblUnits = 0;
                return dblUnits;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Tries to take a record lock for this staff member's timesheet batch, keyed by "TS"
        /// followed by the staff ID and the year prefix, with the batch ID as the lock number. For
        /// example, staff 12 with prefix 5 gives the code "TS125". Errors are shown to the user and
        /// the lock fields are left unchanged.
        /// </summary>
        private void SetLock(int intStaffID, int intBatchID, int intYrPrefix)
        {
            try
            {
                bool boolLock;

                VelroZo.UserLock drUserLock = new VelroZo.UserLock();
                drUserLock.Connection = new SqlConnection (RelateVariables.ConnectionString);
                drUserLock.UserID = intStaffID;
                drUserLock.LockCode = "TS" + intStaffID.ToString() + intYrPrefix.ToString();
                drUserLock.LockUNO = intBatchID;
                boolLock = drUserLock.Insertlock();

                //Duplicate record found, so retry or cancel ?
                while (!boolLock)
                {
                    string strMsg = "";
                    strMsg = drUserLock.ErrorMsg + "this Time Sheet";
                    if (RelateMessage.MsgRetryCancel(strMsg) == DialogResult.Cancel)
                    {                            
                        this.cmb_Staff.Text = "";
                        this.cmb_Staff.Focus();
                        return;
                    }
                    boolLock = drUserLock.Insertlock();
                }

                //No duplicate record found, so save lock variables
                if (boolLock)
                {
                    intLockStaffID = intStaffID;
                    intLockBatchID = intBatchID;
                    intLockYrPrefix = intYrPrefix;
                }
            }
            catch (Exception ex)
            {
                RelateMessage.MsgError(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the lock code exactly as SetLock does, so it must be given the same staff ID,
        /// batch ID and year prefix that were used when the lock was taken. Errors are shown and
        /// not rethrown.
        /// </summary>
        private void ReleaseLock(int intStaffID, int intBatchID, int intYrPrefix)
        {
            try
            {
                bool boolLock;

                VelroZo.UserLock drUserLock = new VelroZo.UserLock();
                drUserLock.Connection = new SqlConnection(RelateVariables.ConnectionString);
                drUserLock.UserID = intStaffID;
                drUserLock.LockCode = "TS" + intStaffID.ToString() + intYrPrefix.ToString();
                drUserLock.LockUNO = intBatchID;
                boolLock = drUserLock.Releaselock();
            }
            catch (Exception ex)
            {
                RelateMessage.MsgError(ex.ToString());
            }
        }


    }


}
