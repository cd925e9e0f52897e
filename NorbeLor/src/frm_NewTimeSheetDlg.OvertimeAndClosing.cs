/*
 * Totals the hours entered in the time sheet grid, works out overtime against the figure shown in
 * lblTotAccHours, and posts those totals through VelroZo.TimeSheetData when the dialog closes; the
 * rest of the file handles closing, staff validation, key presses and copying values from the row
 * above. CalculateOverTime and CalculateTotalTime write the shared fields dblChargeable,
 * dblNonChargeable, dblTotal and dblOverTime, which UpdatePassed and frm_NewTimeSheetDlg_Closed
 * copy onto a TimeSheetData object. frm_NewTimeSheetDlg_Closing asks about unsaved changes, may
 * clear SaveMode, and reads boolCanClose, which cmb_Staff_Validating sets.
 * frm_NewTimeSheetDlg_Closed then reads SaveMode to choose between posting the grid totals and
 * reposting the database totals, before it releases the batch lock. SetPreviousRowValue and
 * SetPreviousArchitectRowValue fill an empty cell of a new row from the row above it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
namespace NorbeLor
{
	public partial class frm_NewTimeSheetDlg : NorbeLor.frm_Master
	{
		// *** Method Name   : UpdatePassed()
		// *** Description   : Updates the total time sheet.
		
		private void UpdatePassed()
		{
			// This must run first, because it recomputes the four shared total fields from the
			// grid, and the properties set below only copy those fields.
			CalculateOverTime();
			
			VelroZo.TimeSheetData objPost = new VelroZo.TimeSheetData();
			objPost.Connection = RelateVariables.Conn;
			objPost.Chargeable = dblChargeable;
			objPost.NonChargeable = dblNonChargeable;
			objPost.Total = dblTotal;
			// Only overtime goes through RelateFunctions.Round to 2 places; chargeable,
			// non-chargeable and total are posted as CalculateOverTime left them.
			objPost.OverTime = RelateFunctions.Round(dblOverTime, 2);
			// Batch number and year are both parsed from the same trimmed batch combo text, so the
			// totals go to the batch currently shown for intStaffID.
			objPost.UpdatePassed(intStaffID, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
		}
		
		/* ===========================================================================
		'   Method Name     : CalculateOverTime
		'   Description     : Calculates the charge able hours, non charge able hours,
		'                     total and over time.
		'   Returns         : None
		   ==========================================================================  */
		private void CalculateOverTime()
		{
			
			// Committing the focused row pushes a value that is still being typed into the bound
			// DataTable, so the loop below counts it.
			gridView1.BeginUpdate();
			gridView1.UpdateCurrentRow();
			gridView1.EndUpdate();
			DataTable objDataTable = null;
			// The grid must be bound to a DataTable; with any other source the cast gives null and
			// the foreach throws.
			objDataTable = grd_TimeSheet.DataSource as DataTable;
			double dblTotDay = 0;
			// The shared totals are reset on each call, so calling this repeatedly recomputes them
			// and never adds to earlier results.
			dblChargeable = 0;
			dblNonChargeable = 0;
			dblTotal = 0;
			dblOverTime = 0;

			// Counter is used as the grid row handle for the current DataRow, so the code relies
			// on the grid rows being in the same order as the table rows.
			int Counter = 0;
			foreach (DataRow row in objDataTable.Rows)
			{
				// When BoolMultyUnits is false for this row handle, the hours come from the single
				// Units column; otherwise each of the seven day columns Mon to Sun is read.
				if (!BoolMultyUnits(Counter))
				{
					// A row with no date, client, job, WIP code or units is skipped entirely.
					// Counter is advanced before continue, so every later row is still read at
					// its own handle.
					if ((row["TranDate"].ToString() == "" && row["ClientCode"].ToString() == "") && (row["JobCode"].ToString() == "" && row["WIPDrCode"].ToString() == "") && row["Units"].ToString() == "")
					{
						// Counter has to be advanced before continue, or every later row would be
						// read against the wrong grid row handle.
						Counter++;
						continue;
					}
					
					// In this mode each addition passes the running total and the new value
					// through ConvertToDecimalHours, adds them, and stores the sum back through
					// ConvertToHoursMinutes, so between steps the field holds the form
					// ConvertToHoursMinutes produces.
					if (RelateSettings.TimeUnitType == "Hours and Minutes")
					{
						if (row["Units"].ToString() != "")
						{
							double dblHrs = Convert.ToDouble(row["Units"].ToString());
							dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
							dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);

							// An empty ClientCode makes the hours non-chargeable, and any client
							// code makes them chargeable.
							if (row["ClientCode"].ToString() == "")
							{
								dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
								dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
							}
							else
							{
								dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
								dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
							}
						}
					}
					else
					{
						if (row["Units"].ToString() != "")
						{
							// For any other unit type the hours are plain numbers and are simply
							// added, for example 2.5 and 1.25 on two client rows give
							// dblChargeable 3.75.
							double dblHrs = Convert.ToDouble(row["Units"].ToString());
							
							if (row["ClientCode"].ToString() == "")
							{
								dblNonChargeable += dblHrs;
							}
							else
							{
								dblChargeable += dblHrs;
							}
						}
					}

					// Both branches advance Counter exactly once per DataRow, which keeps it
					// aligned with the grid row handles.
					Counter++;
					
				}
				else
				{
					
					// The day value must pass two checks: a non-null grid cell and non-empty row
					// text. A DBNull cell passes the null check, but DBNull.ToString() is empty,
					// so it adds nothing. The same block repeats for Tue to Sun, so a change to
					// the rule has to be made in all seven blocks.
					if ((gridView1.GetRowCellValue(Counter, col_Mon) != null))
					{
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Mon"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Mon"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Mon"].ToString() != "")
							{
								// For example, a row with no client code, Mon "2" and Tue "3",
								// adds 5 to dblNonChargeable across these blocks.
								double dblHrs = Convert.ToDouble(row["Mon"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
					}
					
					if ((gridView1.GetRowCellValue(Counter, col_Tue) != null))
					{
						
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Tue"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Tue"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Tue"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Tue"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
					}
					
					if ((gridView1.GetRowCellValue(Counter, col_Wed) != null))
					{
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Wed"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Wed"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Wed"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Wed"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
						
					}
					
					if ((gridView1.GetRowCellValue(Counter, col_Thu) != null))
					{
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Thu"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Thu"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Thu"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Thu"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
						
					}
					
					if ((gridView1.GetRowCellValue(Counter, col_Fri) != null))
					{
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Fri"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Fri"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Fri"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Fri"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
						
					}
					
					if ((gridView1.GetRowCellValue(Counter, col_Sat) != null))
					{
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Sat"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Sat"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Sat"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Sat"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
						
					}
					
					if ((gridView1.GetRowCellValue(Counter, col_Sun) != null))
					{
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
						{
							if (row["Sun"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Sun"].ToString());
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay) + (RelateFunctions.ConvertToHoursMinutes(dblHrs));
								dblTotDay = RelateFunctions.ConvertToHoursMinutes(dblTotDay);
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable = RelateFunctions.ConvertToDecimalHours(dblNonChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblNonChargeable = RelateFunctions.ConvertToHoursMinutes(dblNonChargeable);
								}
								else
								{
									dblChargeable = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblHrs));
									dblChargeable = RelateFunctions.ConvertToHoursMinutes(dblChargeable);
								}
							}
						}
						else
						{
							if (row["Sun"].ToString() != "")
							{
								double dblHrs = Convert.ToDouble(row["Sun"].ToString());
								
								if (row["ClientCode"].ToString() == "")
								{
									dblNonChargeable += dblHrs;
								}
								else
								{
									dblChargeable += dblHrs;
								}
							}
						}
					}
					
					Counter++;
				}
			}
			
			// Total is chargeable plus non-chargeable, and overtime is total minus the number in
			// lblTotAccHours, which must parse as a number. For example, 30 chargeable, 12
			// non-chargeable and a label of 37.5 give a total of 42 and overtime of 4.5 in the
			// plain-number branch.
			if (RelateSettings.TimeUnitType == "Hours and Minutes")
			{
				dblTotal = RelateFunctions.ConvertToDecimalHours(dblChargeable) + (RelateFunctions.ConvertToDecimalHours(dblNonChargeable));
				dblTotal = RelateFunctions.ConvertToHoursMinutes(dblTotal);
				// The same subtraction is done through decimal hours and converted back with
				// ConvertToHoursMinutes, so dblOverTime is in the same form as dblTotal.
				dblOverTime = RelateFunctions.ConvertToDecimalHours(dblTotal) - (RelateFunctions.ConvertToDecimalHours(Convert.ToDouble(lblTotAccHours.Text)));
				dblOverTime = RelateFunctions.ConvertToHoursMinutes(dblOverTime);
			}
			else
			{
				dblTotal = dblChargeable + dblNonChargeable;
				// Overtime is negative when fewer hours are entered than the label shows, for
				// example a total of 35 against 37.5 gives -2.5.
				dblOverTime = (dblTotal) - Convert.ToDouble(lblTotAccHours.Text);
			}
			
		}
		
		/* ===========================================================================
		'   Method Name     : CalculateTotalTime
		'   Description     : Calculates the charge able hours, non charge able hours,
		'                     and total.
		'   Returns         : None
		   ==========================================================================  */
		private void CalculateTotalTime()
		{
			VelroZo.TimeSheetData objTotal = null;
			DataTable objTotTable = null;
			objTotal = new VelroZo.TimeSheetData();
			objTotal.Connection = RelateVariables.Conn;
			
			// The totals here come from the database for this staff and batch, not from the grid,
			// and dblOverTime is left unchanged.
			objTotTable = objTotal.GetTotal(intStaffID, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
			
			// Columns 0, 1 and 2 of the first result row are read as chargeable, non-chargeable
			// and total, and DBNull becomes 0. The result must contain at least one row, or
			// Rows[0] throws.
			dblChargeable = object.ReferenceEquals(objTotTable.Rows[0][0], System.DBNull.Value) ? 0.00 : Convert.ToDouble(objTotTable.Rows[0][0].ToString());
			dblNonChargeable = object.ReferenceEquals(objTotTable.Rows[0][1], System.DBNull.Value) ? 0.00 : Convert.ToDouble(objTotTable.Rows[0][1].ToString());
			dblTotal = object.ReferenceEquals(objTotTable.Rows[0][2], System.DBNull.Value) ? 0.00 : Convert.ToDouble(objTotTable.Rows[0][2].ToString());
		}
		
		// *** Method Name   : frm_NewTimeSheetDlg_Closed
		// *** Description   : Updates the passed totals, releases the lock on the batch
		// ***                 and saves the Timesheet dlg height and widths.
		
		private void frm_NewTimeSheetDlg_Closed(object sender, System.EventArgs e)
		{
			// An open cell editor is posted first, so a value still being typed is included in the
			// totals computed below.
			if (gridView1.ActiveEditor != null)
				gridView1.PostEditor();
			// The reset happens before the try, so it takes effect even if posting or lock release
			// below throws.
			RelateVariables.gTimeDialogOccurance = 0;
			try
			{
				// SaveMode true recomputes the totals from the grid and posts them; otherwise only
				// Edit mode posts anything, using the totals stored in the database.
				if (SaveMode)
				{
					UpdatePassed();
				}
				else
				{
					if (strAddEditMode == "Edit")
					{
						VelroZo.TimeSheetData objTotal = new VelroZo.TimeSheetData();
						objTotal.Connection = RelateVariables.Conn;
						DataTable objTotTable = objTotal.GetTotal(intStaffID, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
						
						// If any of the three stored totals is DBNull, the handler returns here
						// without posting. That return also skips the lock release below, and only
						// the finally block still runs.
						dblChargeable = 0.00;
						dblNonChargeable = 0.00;
						dblTotal = 0.00;
						
						if (object.ReferenceEquals(objTotTable.Rows[0][0], System.DBNull.Value))
							return;
						
						if (object.ReferenceEquals(objTotTable.Rows[0][1], System.DBNull.Value))
							return;
						
						if (object.ReferenceEquals(objTotTable.Rows[0][2], System.DBNull.Value))
							return;
						
						if (!object.ReferenceEquals(objTotTable.Rows[0][0], System.DBNull.Value))
							dblChargeable = Convert.ToDouble(objTotTable.Rows[0][0].ToString());
						
						if (!object.ReferenceEquals(objTotTable.Rows[0][1], System.DBNull.Value))
							dblNonChargeable = Convert.ToDouble(objTotTable.Rows[0][1].ToString());
						
						if (!object.ReferenceEquals(objTotTable.Rows[0][2], System.DBNull.Value))
							dblTotal = Convert.ToDouble(objTotTable.Rows[0][2].ToString());
						
						objTotal.Chargeable = dblChargeable;
						objTotal.NonChargeable = dblNonChargeable;
						objTotal.Total = dblTotal;
						// Here overtime follows the same unit handling as CalculateOverTime and is
						// not rounded, unlike in UpdatePassed.
						if (RelateSettings.TimeUnitType == "Hours and Minutes")
							objTotal.OverTime = RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblTotal) - (RelateFunctions.ConvertToDecimalHours(Convert.ToDouble(lblTotAccHours.Text))));
						else
							objTotal.OverTime = dblTotal - Convert.ToDouble(lblTotAccHours.Text);
						objTotal.UpdatePassed(intStaffID, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
						
					}
				}
				
				// The lock object gets the shared connection and also its own new SqlConnection
				// built from the connection string as BrowseConnection.
				VelroZo.TimeSheetData objLock = new VelroZo.TimeSheetData();
				objLock.Connection = RelateVariables.Conn;
				objLock.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
				
				bool boolLock = false;
				try
				{
					
					// Only Edit and ReadOnly modes release the lock here; any other strAddEditMode
					// value releases nothing.
					if (strAddEditMode == "Edit")
					{
						objLock.LogonUser = intStaffID;
						objLock.StaffID = intStaffID;
						objLock.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
						objLock.YrPrefix = GetYear(cmb_BatchName.Text.Trim());
						boolLock = objLock.ReleaseLock();
					}
					
					if (strAddEditMode == "ReadOnly")
					{
						objLock.LogonUser = intStaffID;
						objLock.StaffID = intStaffID;
						objLock.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
						objLock.YrPrefix = GetYear(cmb_BatchName.Text.Trim());
						boolLock = objLock.ReleaseLock();
					}
					
					
				}
				catch
				{
					// If the first release throws, the release is tried once more. In Edit mode
					// the retry passes intStartStaffID as StaffID while LogonUser stays
					// intStaffID; the ReadOnly retry repeats the first call. An exception in the
					// retry propagates out after the finally block.
					if (strAddEditMode == "Edit")
					{
						objLock.LogonUser = intStaffID;
						objLock.StaffID = intStartStaffID;
						objLock.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
						objLock.YrPrefix = GetYear(cmb_BatchName.Text.Trim());
						boolLock = objLock.ReleaseLock();
					}
					
					if (strAddEditMode == "ReadOnly")
					{
						objLock.LogonUser = intStaffID;
						objLock.StaffID = intStaffID;
						objLock.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
						objLock.YrPrefix = GetYear(cmb_BatchName.Text.Trim());
						boolLock = objLock.ReleaseLock();
					}
				}
			}
			finally
			{
				// Form dimensions are saved on every path through the try, including the early
				// returns and any exception.
				SaveFrmDimensions objDims = new SaveFrmDimensions();
				objDims.SaveParameters(this);
			}
		}
		
		// *** Event Name    : txt_grdActivity_KeyDown
		// *** Event Desc.   : Getting Activity ID on F3 And combining grid & Branch shortcuts
		
		private void txt_grdActivity_KeyDown(object sender, KeyEventArgs e)
		{
			// In view mode the handler returns before both the F3 lookup and InvokeShortCut.
			if (boolViewMode)
				return;
			
			// The key is matched by its enum name; F3 opens the lookup, and InvokeShortCut still
			// runs afterwards for every key, F3 included.
			if (e.KeyCode.ToString() == "F3")
			{
				OpenActivity();
			}

			InvokeShortCut(e);
		}
		
		// *** Event Name    : txt_grdWIPDr_KeyDown
		// *** Event Desc.   : Find WIP Code on F3
		
		private void txt_grdWIPDr_KeyDown(object sender, KeyEventArgs e)
		{
			if (boolViewMode)
				return;
			
			if (e.KeyCode.ToString() == "F3")
			{
				OpenWIP();
			}

			InvokeShortCut(e);
		}
		
		// *** Event Name    : frm_NewTimeSheetDlg_Closing
		// *** Description   : Asks to save pending changes and releases the lock on the record
		
		private void frm_NewTimeSheetDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
			// A close that arrives while boolLookup is set is cancelled once and the flag is
			// cleared, so the next close request takes the normal path.
			if (boolLookup)
			{
				boolLookup = false;
				e.Cancel = true;
				return;
			}
			
			// boolCanClose is false after the user declines a warning-status staff in
			// cmb_Staff_Validating; the close is then refused and the lock is kept.
			if (!boolCanClose)
			{
				e.Cancel = true;
			}
			else if (boolReadonly)
			{
				// *** Release The Lock On The Record
				if (intLockStaffID > 0 && intLockBatchID > 0 && intLockYrPrefix > 0)
					ReleaseLock(intLockStaffID, intLockBatchID, intLockYrPrefix);
				e.Cancel = false;
			}
			else
			{

				//save the hide weekend stae to the registry
				if (chkHideWeekend.Checked)
				{
					// The hide-weekend state is written before the save prompt, so it is stored
					// even when the user then cancels the close.
					SetHideWeekEndRegistry("Yes");
				}
				else
				{
					SetHideWeekEndRegistry("No");
				}
				
				// The save prompt appears only when boolControlChanged is set; otherwise the code
				// goes straight to the lock release below.
				if (boolControlChanged)
				{
					
					DialogResult enmResult = DialogResult.None;
					enmResult = RelateMessage.MsgSaveChanges();
				
					// Choosing No discards the changes and releases the lock. It also clears
					// SaveMode, so the Closed handler skips UpdatePassed; in Edit mode that
					// handler instead reposts the totals held in the database.
					if (enmResult == DialogResult.No)
					{
						// *** Release The Lock On The Record
						if (intLockStaffID > 0 && intLockBatchID > 0 && intLockYrPrefix > 0)
							ReleaseLock(intLockStaffID, intLockBatchID, intLockYrPrefix);
						e.Cancel = false;

						gridView1.RefreshEditor(true);



						SaveMode = false;
						return;
					}
					else if (enmResult == DialogResult.Yes)
					{
						// The flag is cleared while saving and set back to true afterwards
						// whatever the outcome. An invalid header or a failed SaveData cancels the
						// close, and a failed save also resets boolWIPLimit.
						boolControlChanged = false;
						if (ValidHeaderFields())
						{
							if (!SaveData())
							{
								boolWIPLimit = false;
								e.Cancel = true;
							}
						}
						else
							e.Cancel = true;
						boolControlChanged = true;
					}

					// Cancel keeps the dialog open, and the lock is then kept as well since the
					// dialog does not close.
					if (enmResult == DialogResult.Cancel)
					{
						e.Cancel = true;
					}
				}
				
				// *** Release The Lock On The Record
				if (!e.Cancel && intLockStaffID > 0 && intLockBatchID > 0 && intLockYrPrefix > 0)
					ReleaseLock(intLockStaffID, intLockBatchID, intLockYrPrefix);
			}
		}
		
		// *** Event Name    : cmb_Staff_Validating
		// *** Description   : If Selected StaffID is not same as default StaffID, checks the status of the staff
		
		private void cmb_Staff_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Each validation starts by allowing close and clearing boolValidated; only the
			// disabled and warning branches below change them.
			boolCanClose = true;
			boolValidated = false;
			if (boolStartValidating)
			{
				// The status check runs only after validation has been switched on, and only when
				// the staff differs from the staff the dialog opened with.
				if (intStartStaffID != intStaffID)
				{
					// The ID is looked up from the combo text; a result of 0 or less clears the
					// combo and returns focus to it.
					int intSelectedStaffID = RelateFunctions.GetCodeDescID("Staff", "Code", "Name", cmb_Staff.Text.Trim());
					//THERE ARE NO STAFF SELECTED
					if (intSelectedStaffID <= 0)
					{
						cmb_Staff.Text = "";
						RelateFunctions.SetFocus(cmb_Staff);
					}
					else
					{
						VelroZo.PostingStatus objPostingStatus = new VelroZo.PostingStatus();
						objPostingStatus.Connection = RelateVariables.Conn;
						// The status is fetched for intStaffID, not for intSelectedStaffID.
						string strStatus = objPostingStatus.GetStaffStatus(intStaffID);
						
						//IF STATUS IS DISABLED
						if (strStatus == "D")
						{
							// Status "D" disables the grid and keeps boolCanClose true; setting
							// DialogResult to None keeps a modal form open.
							RelateMessage.MsgInformation("The status of this Staff is set as '" + objPostingStatus.Description + "'.\n Time Sheets cannot be posted for this staff.");
							grd_TimeSheet.Enabled = false;
							cmb_Staff.Focus();
							boolValidated = true;

							DialogResult = DialogResult.None;
						}
						//IF STATUS IS WARNING
						else if (strStatus == "W")
						{
							// For status "W", answering No disables the grid and sets boolCanClose
							// false, so the next close is refused; answering Yes changes nothing.
							if (RelateMessage.MsgConfirmation("The status of this Staff is set as '" + objPostingStatus.Description + "'. \n Are you sure you want to continue?") == DialogResult.No)
							{
								grd_TimeSheet.Enabled = false;
								cmb_Staff.Focus();
								boolCanClose = false;
								boolValidated = true;
							}
							else
							{
							}
						}
						else
						{
						}
					}
				}
			}
		}

		/* ===========================================================================
		'   Method Name     : SetPreviousRowValue()
		'   Description     : repeats value in above grid cell.
		'   Returns         : None
		   ==========================================================================  */
		private void SetPreviousRowValue(int intIndex)
		{
			try
			{
				// Values are copied only into a new row, meaning one with an empty ID, never into
				// the first row, and only when the focused cell is still empty.
				if ((GetCellValue(intIndex, col_ID) == ""))
				{
					if (intIndex < 1)
						return;
					if ((GetCellValue(intIndex, gridView1.FocusedColumn) == ""))
					{
						// Units, WIPDr, Start and Finish are not copied by the general path; WIPDr
						// has its own rule further down.
						if (!object.ReferenceEquals(gridView1.FocusedColumn, col_Units) && !object.ReferenceEquals(gridView1.FocusedColumn, col_WIPDr) && !object.ReferenceEquals(gridView1.FocusedColumn, col_Start) && !object.ReferenceEquals(gridView1.FocusedColumn, col_Finish))
						{
							gridView1.PostEditor();
							
							if (PostTimeByJob == "Yes")
							{
							}
							else
							{
								// When not posting by job, a row with a client whose Rate text is
								// exactly "0" gets a rate of 1.
								if (GetCellValue(intIndex, col_Client) != "")
								{
									if (GetCellValue(intIndex, col_Rate) == "0")
									{
										gridView1.SetRowCellValue(intIndex, col_Rate, 1);
									}
								}
							}

							if ((GetCellValue(intIndex - 1, gridView1.FocusedColumn) != ""))
							{
								
								// Only columns whose display format is not numeric are copied, so
								// numeric columns stay blank.
								if (!(gridView1.FocusedColumn.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric))
								{
									if (object.ReferenceEquals(gridView1.FocusedColumn, col_Job))
									{
										//IF PostByJob then Just clear WIP Transaction Column
										if (PostTimeByJob == "Yes")
										{
											// When posting by job, the job is copied, WIPDr is
											// cleared, and focus moves to WIPDr so a WIP code is
											// entered for that job.
											gridView1.SetRowCellValue(intIndex, gridView1.FocusedColumn, GetCellValue(intIndex - 1, gridView1.FocusedColumn));
											gridView1.SetRowCellValue(intIndex, col_WIPDr, "");
											gridView1.FocusedColumn = col_WIPDr;
										}
										else
										{
											// If the row's client cell is DBNull, no job is
											// copied.
											if (!object.ReferenceEquals(gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client), System.DBNull.Value))
											{
												string cur_Client = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString();
												string prvs_Client = gridView1.GetRowCellValue(intIndex - 1, col_Client).ToString();
												
												// When the client differs from the row above, the
												// job is copied only if GetJobID finds the row's job
												// code under the current client; with the same
												// client it is copied directly.
												if (cur_Client != prvs_Client)
												{
													//called when the user renters the same job.
													//first need to check that the job exisit for the new client
													//if it does the loookup will be called to repeat the jobname
													string strJobCode = gridView1.GetRowCellValue(intIndex, col_Job).ToString();
													int intClientID = RelateFunctions.GetID("Client", "Code", cur_Client);
													int intJobID = RelateFunctions.GetJobID(intClientID, "Code", strJobCode);
													
													if (intJobID > 0)
														//repeat the value in the above cel to invoke the jobname lookup
														gridView1.SetRowCellValue(intIndex, gridView1.FocusedColumn, GetCellValue(intIndex - 1, gridView1.FocusedColumn));
												}
												else
													//repeat the value in the above cel to invoke the jobname lookup
													gridView1.SetRowCellValue(intIndex, gridView1.FocusedColumn, GetCellValue(intIndex - 1, gridView1.FocusedColumn));
											}
										}
									}
									else
										gridView1.SetRowCellValue(intIndex, gridView1.FocusedColumn, GetCellValue(intIndex - 1, gridView1.FocusedColumn));
									
									if (PostTimeByJob == "Yes")
									{
									}
									else
									{
										if (GetCellValue(intIndex, col_Client).ToString() == "")
											gridView1.SetRowCellValue(intIndex, col_Job, "");
										else if (GetCellValue(intIndex, col_Client).ToString() == "")
											gridView1.SetRowCellValue(intIndex, col_Name, "");
									}
								}
							}
						}
						// WIPDr is copied from the row above only when that row has a value and
						// this row's WIPDr is still blank.
						if (object.ReferenceEquals(gridView1.FocusedColumn, col_WIPDr))
						{
							gridView1.PostEditor();
							//** Fetch Wip Description Only If Only Wip Drcode is Not Blank
							if ((GetCellValue(intIndex - 1, gridView1.FocusedColumn) != ""))
							{
								if ((GetCellValue(intIndex, col_WIPDr).ToString().Trim() == ""))
								{
									gridView1.SetRowCellValue(intIndex, gridView1.FocusedColumn, GetCellValue(intIndex - 1, gridView1.FocusedColumn));
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		
		/* ===========================================================================
		'   Method Name     : SetPreviousArchitectRowValue()
		'   Description     : repeats value in above grid cell for RelateArchitects
		'                     means os job = WIPDescription
		   ==========================================================================  */
		private void SetPreviousArchitectRowValue(int intIndex)
		{
			try
			{
				// *** Set Previous Row Values If This Is A New Row
				if ((GetCellValue(intIndex, col_ID) == ""))
				{
					// As in SetPreviousRowValue, only a new row after the first one whose focused
					// cell is empty is filled, and any exception is swallowed.
					if (intIndex < 1)
						return;
					if ((GetCellValue(intIndex, gridView1.FocusedColumn) == ""))
					{
						if (!object.ReferenceEquals(gridView1.FocusedColumn, col_Units) && !object.ReferenceEquals(gridView1.FocusedColumn, col_WIPDr))
						{
							gridView1.PostEditor();
							if ((GetCellValue(intIndex - 1, gridView1.FocusedColumn) != ""))
							{
								
								if (!(gridView1.FocusedColumn.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric))
								{
									// Only the Job column is repeated here; it clears WIPDr and
									// moves focus there, and every other column is left empty.
									if (object.ReferenceEquals(gridView1.FocusedColumn, col_Job))
									{
										gridView1.SetRowCellValue(intIndex, gridView1.FocusedColumn, GetCellValue(intIndex - 1, gridView1.FocusedColumn));
										gridView1.SetRowCellValue(intIndex, col_WIPDr, "");
										gridView1.FocusedColumn = col_WIPDr;
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Enter, Right or Tab in the date field moves the user into the grid to start entering
		/// rows.
		/// </summary>
		private void cmb_DatePosted_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return | e.KeyData == Keys.Right | e.KeyData == Keys.Tab)
			{

				//Cancel Any Edits On the row to fix error [Attempt to make cell 'Client' current after editor had been activated. Removing the specified cell from the collection of selected cells.]
				gridView1.CancelUpdateCurrentRow();
				// Pending row edits are cancelled first and row handle 0, the first grid row, is
				// focused before the grid is enabled.
				gridView1.FocusedRowHandle = 0;
				grd_TimeSheet.Enabled = true;
				// Architects registrations and post-by-job mode start entry at the Job column; all
				// other cases start at the Client column.
				if (RelateVariables.RegistrationType == "Architects" | PostTimeByJob == "Yes")
					gridView1.FocusedColumn = col_Job;
				else
					gridView1.FocusedColumn = col_Client; //Start recording data.
				// The editor is opened straight away, so typing goes into the chosen cell without
				// another click.
				grd_TimeSheet.FocusedView.ShowEditor();
			}
		}
	}
}
