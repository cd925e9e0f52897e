/*
 * Prices time-sheet grid rows, checks the dialog's header fields before a save, and handles grid
 * keystrokes. cmb_grdRateID_ValueChanging and FillAmount share one path: resolve the focused row's
 * client, WIPDr and job codes to IDs on the shared ActiveRowObj, look up the charge-out and cost
 * rates for the rate number, then write the rate amount and, when units are present, the amount
 * and net amount. The editor event can refuse a value through e.Cancel, while FillAmount can only
 * return. ValidHeaderFields stops at the first failing check and focuses that control. The key
 * handler posts editors, fills or clears day cells and moves focus, and it swallows exceptions
 * like both pricing methods.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace NorbeLor
{
	public partial class frm_NewTimeSheetDlg : NorbeLor.frm_Master
	{
		 
		/// <summary>
		/// Runs before the rate cell accepts a new value, so setting e.Cancel keeps the old rate.
		/// For example, if rate 3 gives a rate amount of 80 and GetTimeUnits turns the row's units
		/// into 1.5, then Amount and NetAmount both become RoundOffCurrency(120). Any exception is
		/// swallowed, which leaves the row as far as it got.
		/// </summary>
		private void cmb_grdRateID_ValueChanging( object sender, ChangingEventArgs e )
		{
			try
			{
				// The form is marked changed even when the value is later refused or the method
				// returns early.
				boolControlChanged = true;

				// Set on every call because the rate lookups further down run through ActiveRowObj
				// and need the connection and staff in place first.
				ActiveRowObj.Connection = RelateVariables.Conn;
				ActiveRowObj.StaffID = intStaffID;

				int rowIndex = 0;
				rowIndex = gridView1.FocusedRowHandle;
				// With this setting on, a row with no client is non-chargeable time. It is zeroed
				// and its rate columns are locked before any other check runs, and the typed rate
				// is refused, so no rate lookup prices it.
				if ( RelateSettings.SetDefNonChTimeValueToZero == "Yes" )
				{
					if ( gridView1.GetRowCellValue( rowIndex, col_Client ).ToString() == "" )
					{
						gridView1.SetRowCellValue( rowIndex, col_Rate, 0 );
						gridView1.SetRowCellValue( rowIndex, col_RateAmount, 0 );
						gridView1.SetRowCellValue( rowIndex, col_Amount, 0 );

						col_Rate.OptionsColumn.ReadOnly = true;
						col_RateAmount.OptionsColumn.ReadOnly = true;

						if ( gridView1.FocusedColumn == col_Rate || gridView1.FocusedColumn == col_RateAmount )
							gridView1.FocusedColumn = col_Mon;
						e.Cancel = true;
						return;
					}
				}

				// A negative handle means no data row is focused, so there is nothing to price.
				if ( rowIndex < 0 )
					return;

				if ( e.NewValue == null )
					return;

				if (e.NewValue.ToString() == "")
					return;

				// A lone "-" or "." in the rate amount or amount cell is not yet a number, so
				// pricing stops until it is.
				if ( GetCellValue( rowIndex, col_RateAmount ) == "-" )
					return;

				if ( GetCellValue( rowIndex, col_RateAmount ) == "." )
					return;

				if ( GetCellValue( rowIndex, col_Amount ) == "-" )
					return;

				if ( GetCellValue( rowIndex, col_Amount ) == "." )
					return;

				// Rate number 0 prices the row at nothing: the three money cells are zeroed and
				// the value is accepted.
				if (e.NewValue.ToString() == "0" )
				{
					gridView1.SetRowCellValue( rowIndex, col_RateAmount, 0 );
					gridView1.SetRowCellValue( rowIndex, col_Amount, 0 );
					gridView1.SetRowCellValue( rowIndex, col_NetAmount, 0 );
					return;
				}

				if (e.NewValue.ToString() == "0")
					return;

					if ( GetCellValue( rowIndex, col_Client ) != "" )
					{
					    // The client ID is resolved before the job, because GetJobID looks up the
					    // job code under this client ID.
					    ActiveRowObj.ClientID = RelateFunctions.GetID( "Client", "Code", gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_Client ).ToString() );
					}
					else
					{
						ActiveRowObj.ClientID = 0;
					}

					// Only a single digit rate number is allowed
					if (e.NewValue.ToString().Trim().Length==1)
					{
						// For example, "5" passes, "a" is refused here, and "12" is refused by the
						// else branch.
						if (!char.IsDigit(Convert.ToChar(e.NewValue.ToString().Trim())))
						{
							e.Cancel=true;
							return ;
						}
					}
					else
					{
						e.Cancel=true;
						return ;
					}

					// Without a WIPDr code the rate number is accepted, but nothing is
					// recalculated.
					if ( GetCellValue( rowIndex, col_WIPDr ) == ""  ) 
						return;
				
					ActiveRowObj.WIPDrID= RelateFunctions.GetID( "WIPAnalysis", "Code", gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_WIPDr ).ToString() );
				
					// When the Job cell is blank, JobID is set to 0.
					if ( GetCellValue( rowIndex, col_Job ) != "" )
						ActiveRowObj.JobID = RelateFunctions.GetJobID( ActiveRowObj.ClientID ,"Code", gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_Job ).ToString() );
					else
						ActiveRowObj.JobID = 0;
					
					int rateID = 0;
					if (e.NewValue.ToString() == "" || e.NewValue == null)
					{
						rateID = 0;
					}
					else
					{
						// At this point the value is a single digit other than 0, so rateID is 1
						// to 9.
						rateID =  Convert.ToInt32(e.NewValue);
					}
					
					

					double chargeOutRate = 0;
					
					ActiveRowObj.RateID = rateID;
					// The charge-out rate and the cost rate are both looked up for this staff
					// member and RateID. Only the charge-out rate feeds the price.
					chargeOutRate = ActiveRowObj.GetRateAmout( false );

					double costRate = 0;
					costRate = ActiveRowObj.GetCostRate();

					// Both rates at zero means the rate number is not set up for the staff member.
					// A charge-out rate without a cost rate is reported separately below. A zero
					// charge-out rate with a nonzero cost rate passes through.
					if ( chargeOutRate == 0 && costRate == 0 && e.NewValue.ToString() != "0")
					{
						RelateMessage.MsgInformation( "Chargeout Rate No." + ActiveRowObj.RateID.ToString() + " has not been defined for this staff" );
						e.Cancel = true;
						// The editor text is selected and focused so the user can type another
						// rate number at once.
						gridView1.ActiveEditor.SelectAll();
						gridView1.ActiveEditor.Focus();
						return;
					}
					if ( chargeOutRate != 0 && costRate == 0 && e.NewValue.ToString() != "0")
					{
						RelateMessage.MsgInformation( "Cost Rate No." + ActiveRowObj.RateID.ToString() + " has not been defined for this staff" );
						e.Cancel = true;
						gridView1.ActiveEditor.SelectAll();
						gridView1.ActiveEditor.Focus();
						return;
					}

					// The rate amount comes from the client, WIPDr and job IDs together with the
					// charge-out rate. It is written even when the units cell is empty.
					double rateAmount = ActiveRowObj.CalculateRateAmount( ActiveRowObj.ClientID, ActiveRowObj.WIPDrID, ActiveRowObj.JobID, chargeOutRate );
				
					gridView1.SetRowCellValue( rowIndex, col_RateAmount, rateAmount );

					string strUnits = GetCellValue( rowIndex, col_Units );
					if ( strUnits != "" )
					{
						// Units are converted by the configured time-unit type before multiplying.
						// Amount and NetAmount get the same rounded value.
						double amount = rateAmount * RelateFunctions.GetTimeUnits( RelateSettings.TimeUnitType, Convert.ToDouble( strUnits ) );
						gridView1.SetRowCellValue( rowIndex, col_Amount, RoundOffCurrency( amount ) );
						gridView1.SetRowCellValue( rowIndex, col_NetAmount,RoundOffCurrency( amount ) );
					}
			}
			catch
			{

			}
		}
			
		/// <summary>
		/// Keeps the Open, Delete and Print bar buttons passed in by the caller in this form's
		/// fields, so other members of the form can reach them.
		/// </summary>
		public void GetMainBarItems( DevExpress.XtraBars.BarButtonItem btnOpen, DevExpress.XtraBars.BarButtonItem btnDelete, DevExpress.XtraBars.BarButtonItem btnPrint )
		{
			btn_Open = btnOpen;
			btn_Delete = btnDelete;
			btn_Print = btnPrint;
		}

		/// <summary>
		/// Prices the focused row for a rate number given as text. It follows the same steps as
		/// cmb_grdRateID_ValueChanging but cannot cancel anything. Invalid or undefined rate
		/// numbers just return, leaving the money cells as they were.
		/// </summary>
		private void FillAmount( string strVal )
		{
			try
			{
				boolControlChanged = true;

				ActiveRowObj.Connection = RelateVariables.Conn;
				ActiveRowObj.StaffID = intStaffID;
				int rowIndex = 0;

				rowIndex = gridView1.FocusedRowHandle;

				if ( rowIndex < 0 )
					return;

				if ( strVal == null )
					return;

				if (strVal == "")
					return;

				if ( GetCellValue( rowIndex, col_RateAmount ) == "-" )
					return;

				if ( GetCellValue( rowIndex, col_RateAmount ) == "." )
					return;

				if ( GetCellValue( rowIndex, col_Amount ) == "-" )
					return;

				if ( GetCellValue( rowIndex, col_Amount ) == "." )
					return;

				// "0" zeroes rate amount, amount and net amount, as in the editor event.
				if (strVal == "0" )
				{
					gridView1.SetRowCellValue( rowIndex, col_RateAmount, 0 );
					gridView1.SetRowCellValue( rowIndex, col_Amount, 0 );
					gridView1.SetRowCellValue( rowIndex, col_NetAmount, 0 );
					return;
				}

				if (strVal == "0")
					return;


				if ( GetCellValue( rowIndex, col_Client ) != "" )
				{
					ActiveRowObj.ClientID = RelateFunctions.GetID( "Client", "Code", gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_Client ).ToString() );
				}
				else
				{
					ActiveRowObj.ClientID = 0;
				}

				// Unlike the editor event, a missing WIPDr code stops the method here, before the
				// rate number's format is checked.
				if ( GetCellValue( rowIndex, col_WIPDr ) == ""  ) 
					return;

				// Only a single digit rate number is allowed
				if (strVal.Trim().Length==1)
				{
					if (!char.IsDigit(Convert.ToChar(strVal.Trim())))
					{
						return ;
					}
				}
				else
				{
					return ;
				}

				ActiveRowObj.WIPDrID = RelateFunctions.GetID( "WIPAnalysis", "Code", gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_WIPDr ).ToString() );
				
				
				if ( GetCellValue( rowIndex, col_Job ) != "" )
					ActiveRowObj.JobID = RelateFunctions.GetJobID( ActiveRowObj.ClientID ,"Code", gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_Job ).ToString() );
				else
					ActiveRowObj.JobID = 0;
				
				// Past the single-digit check, strVal is one digit other than 0, so rateID is 1 to
				// 9.
				int rateID = 0;
				if (strVal == "" || strVal == null)
				{
					rateID = 0;
				}
				else
				{
					rateID =  Convert.ToInt32(strVal);
				}
				

				double chargeOutRate = 0;

				ActiveRowObj.RateID = rateID;
				chargeOutRate = ActiveRowObj.GetRateAmout( false );

				double costRate = 0;
				costRate = ActiveRowObj.GetCostRate();

				// Same undefined-rate checks as the editor event. The message is shown and the
				// cells keep their old values.
				if ( chargeOutRate == 0 && costRate == 0 && strVal != "0")
				{
					RelateMessage.MsgInformation( "Chargeout Rate No." + ActiveRowObj.RateID.ToString() + " has not been defined for this staff" );
					gridView1.ActiveEditor.SelectAll();
					gridView1.ActiveEditor.Focus();
					return;
				}

				if ( chargeOutRate != 0 && costRate == 0 && strVal != "0")
				{
					RelateMessage.MsgInformation( "Cost Rate No." + ActiveRowObj.RateID.ToString() + " has not been defined for this staff" );
					gridView1.ActiveEditor.SelectAll();
					gridView1.ActiveEditor.Focus();
					return;
				}

				// Writes the rate amount, then the amount and net amount when units are present,
				// as in the editor event.
				double rateAmount = ActiveRowObj.CalculateRateAmount( ActiveRowObj.ClientID, ActiveRowObj.WIPDrID, ActiveRowObj.JobID, chargeOutRate );
				
				gridView1.SetRowCellValue( rowIndex, col_RateAmount, rateAmount );

				if ( GetCellValue( rowIndex, col_Units ) != "" )
				{
					double amount = rateAmount *  RelateFunctions.GetTimeUnits( RelateSettings.TimeUnitType, Convert.ToDouble( GetCellValue( rowIndex, col_Units ) ) );
					gridView1.SetRowCellValue( rowIndex, col_Amount, RoundOffCurrency( amount ) );
					gridView1.SetRowCellValue( rowIndex, col_NetAmount,RoundOffCurrency( amount ) );
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Returns true only when every header check passes. Checks run in order: staff empty or
		/// not in the list, batch name empty, batch period changed, batch name not in the list,
		/// date posted, batch date, and in Add mode a duplicate batch. The first failure shows a
		/// message, focuses its control and returns false.
		/// </summary>
		private bool ValidHeaderFields()
		{
			if ( cmb_Staff.Text.Trim() == "" )
			{
				RelateMessage.MsgEnter( "Staff Name" );
				RelateFunctions.SetFocus( cmb_Staff );
				return false;
			}
			else if ( !RelateFunctions.IsValidComboTextEntry( cmb_Staff ) )
			{
				RelateMessage.MsgInvalid( "Staff Name" );
				RelateFunctions.SetFocus( cmb_Staff );
				return false;
			}
			else if ( cmb_BatchName.Text.Trim() == "" )
			{
				RelateMessage.MsgEnter( this.lbl_BatchName.Text );
				RelateFunctions.SetFocus( cmb_BatchName );
				return false;
			}
				// A null OldBatchPeriod skips this check. Otherwise any difference from the
				// current BatchPeriod blocks saving until the dialog is reopened.
				if ( RelateSettings.OldBatchPeriod != null	)
				{
					if ( RelateSettings.BatchPeriod != RelateSettings.OldBatchPeriod )
					{
						RelateMessage.MsgInformation( "You have changed Timesheet batch period from '" + RelateSettings.OldBatchPeriod + "' to '" + RelateSettings.BatchPeriod + "' \n" +
							"keeping this timesheet dialog open.Since batch period has been \n" +
							"changed while this Timesheet dialog was open, you cannot save this \n" +
							"Timesheet. Please close this Timesheet and re-open to input further \n" +
							"data in Timesheets." );

						RelateFunctions.SetFocus( cmb_BatchName );
						return false;
					}
				}

				// With "None" or "Daily" batch periods, or for a super user, the batch name may be
				// any text. Otherwise it must match a list entry, and a non-matching name is
				// reported as last year's time sheet.
				if ( RelateSettings.BatchPeriod != "None" && RelateSettings.BatchPeriod != "Daily" && RelateVariables.SuperUser == false )
				{
					
					if ( !RelateFunctions.IsValidComboTextEntry( cmb_BatchName ) )
					{
						RelateMessage.MsgInformation( "You cannot make changes to the Last Year Timesheet" );
						RelateFunctions.SetFocus( cmb_BatchName );
						return false;
					}
					
				}

				if ( RelateFunctions.IsBlankDate( cmb_DatePosted.Date ) )
				{
					RelateMessage.MsgEnter( "Date Posted" );
					RelateFunctions.SetFocus( cmb_DatePosted );
					return false;
				}
				else if ( !RelateFunctions.IsValidDate( cmb_DatePosted.Date ) )
				{
					RelateMessage.MsgInvalid( "Date Posted" );
					RelateFunctions.SetFocus( cmb_DatePosted );
					return false;
				}
				else if ( RelateFunctions.IsBlankDate( cmb_BatchDate.Date ) )
				{
					RelateMessage.MsgEnter( "Batch Date" );
					RelateFunctions.SetFocus( cmb_BatchDate );
					return false;
				}
				else if ( !RelateFunctions.IsValidDate( cmb_BatchDate.Date ) )
				{
					RelateMessage.MsgInvalid( "Batch Date" );
					RelateFunctions.SetFocus( cmb_BatchDate );
					return false;
				}

				if ( strAddEditMode == "Add" )
				{
					// The batch name is split into a year and a batch number, and the pair is
					// checked for this staff member. Edit mode skips the check so an existing
					// batch can be saved again.
					if ( objAccUnitData.IsBatchExist( intStaffID, GetYear( cmb_BatchName.Text.Trim() ), GetBatchNumber( cmb_BatchName.Text.Trim() ) ) )
					{
						RelateMessage.MsgInformation( "Time Sheets for this staff with this\n" + this.lbl_BatchName.Text + " has already been entered");
						RelateFunctions.SetFocus( cmb_BatchName );
						return false;
					}
				}

			return true; 
		}




		
		
		/// <summary>
		/// Handles keystrokes in the time-sheet grid. It sets boolProcessKey first, so the flag is
		/// raised even when the key is then ignored in view or read-only mode. Any exception is
		/// swallowed.
		/// </summary>
		private void grd_TimeSheet_ProcessGridKey( object sender, System.Windows.Forms.KeyEventArgs e )
		{	
			try
			{

				// indicate ProcessGridKey event start here
				boolProcessKey = true;

				if ( boolViewMode )
					return;

				if ( strAddEditMode == "ReadOnly" )
					return;

				int rowIndex = 0;				

				// Escape closes the dialog only in Edit mode. In other modes the key is consumed
				// and nothing happens.
				if (e.KeyData == System.Windows.Forms.Keys.Escape)
				{
					if ( strAddEditMode == "Edit" ) Close();
					return;
				}

				rowIndex = gridView1.FocusedRowHandle;
				if ( rowIndex < 0 )
					return;

				// With start and finish times on, Enter in a day column replaces that day and
				// Units with the time between Start and Finish. The value is converted first when
				// the time unit type is "Hours and Minutes".
				if ( StartFinishTime == "Yes" )
				{
					if ( e.KeyData == Keys.Return )
					{
						if ( gridView1.FocusedColumn == col_Mon ||
							gridView1.FocusedColumn == col_Tue ||
							gridView1.FocusedColumn == col_Wed ||
							gridView1.FocusedColumn == col_Thu ||
							gridView1.FocusedColumn == col_Fri ||
							gridView1.FocusedColumn == col_Sat ||
							gridView1.FocusedColumn == col_Sun )
						{
							DateTime dtStart = SetDateTimeValue( gridView1.GetRowCellValue( rowIndex, col_Start ) );
							DateTime dtFinish = SetDateTimeValue( gridView1.GetRowCellValue( rowIndex, col_Finish ) );

							double dblVal = RelateFunctions.GetConsiderableUnits( dtStart, dtFinish ) ;

							if ( RelateSettings.TimeUnitType == "Hours and Minutes")
								dblVal = RelateFunctions.ConvertToHoursMinutes( dblVal );

							// Commits any pending editor text to the row before the cell values
							// are read.
							gridView1.PostEditor();

							double dblMon = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Mon ) );
							double dblTue = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Tue ) );
							double dblWed = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Wed ) );
							double dblThu = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Thu ) );
							double dblFri = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Fri ) );
							double dblSat = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Sat ) );
							double dblSun = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Sun ) );							
							double dblUnit = SetDoubleValue( gridView1.GetRowCellValue( rowIndex, col_Units ) );	
						
							// SetDoubleValue supplies the units value tested here. The day and
							// units cells are written only when it is zero or more.
							if ( dblUnit >= 0 )
							{
								if ( gridView1.FocusedColumn == col_Mon )
								{
									gridView1.SetRowCellValue( rowIndex, col_Mon, dblVal );	
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
								if ( gridView1.FocusedColumn == col_Tue )
								{
									gridView1.SetRowCellValue( rowIndex, col_Tue, dblVal );
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
								if ( gridView1.FocusedColumn == col_Wed )
								{
									gridView1.SetRowCellValue( rowIndex, col_Wed, dblVal );
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
								if ( gridView1.FocusedColumn == col_Thu )
								{
									gridView1.SetRowCellValue( rowIndex, col_Thu, dblVal );
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
								if ( gridView1.FocusedColumn == col_Fri )
								{
									gridView1.SetRowCellValue( rowIndex, col_Fri, dblVal );
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
								if ( gridView1.FocusedColumn == col_Sat )
								{
									gridView1.SetRowCellValue( rowIndex, col_Sat, dblVal );
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
								if ( gridView1.FocusedColumn == col_Sun )
								{
									gridView1.SetRowCellValue( rowIndex, col_Sun, dblVal );
									gridView1.SetRowCellValue( rowIndex, col_Units, dblVal );
								}
							}
						}
					}
				}

				// Backspace or Delete on a day column sets that day to 0. The focused column is
				// saved in col_DelUnit whether or not it is a day column.
				if ( e.KeyData == Keys.Back || e.KeyData == Keys.Delete )
				{
					if ( gridView1.FocusedColumn == col_Mon )
					{
						gridView1.SetRowCellValue( rowIndex, col_Mon, 0 );
					}
					
					if ( gridView1.FocusedColumn == col_Tue )
					{
						gridView1.SetRowCellValue( rowIndex, col_Tue, 0 );
					}
					
					if ( gridView1.FocusedColumn == col_Wed )
					{
						gridView1.SetRowCellValue( rowIndex, col_Wed, 0 );
					}
					
					if ( gridView1.FocusedColumn == col_Thu )
					{
						gridView1.SetRowCellValue( rowIndex, col_Thu, 0 );
					}
					
					if ( gridView1.FocusedColumn == col_Fri )
					{
						gridView1.SetRowCellValue( rowIndex, col_Fri, 0 );
					}
					
					if ( gridView1.FocusedColumn == col_Sat )
					{
						gridView1.SetRowCellValue( rowIndex, col_Sat, 0 );
					}
					
					if ( gridView1.FocusedColumn == col_Sun )
					{
						gridView1.SetRowCellValue( rowIndex, col_Sun, 0 );
					}

					col_DelUnit = gridView1.FocusedColumn;
				}

				
				// Architects registrations use their own path. Non-numeric editors are posted,
				// Enter copies values from the previous row, and leaving Narration moves to the
				// Job column of the next row.
				if ( RelateVariables.RegistrationType == "Architects" )
				{
					if ( gridView1.FocusedColumn.DisplayFormat.FormatType != DevExpress.Utils.FormatType.Numeric ) 
					{
						gridView1.PostEditor();
					}

					if ( e.KeyData == Keys.Return )
					{
						SetPreviousArchitectRowValue( rowIndex );
					
					}

					if ( e.KeyData == Keys.Return || e.KeyData == Keys.Right || e.KeyData == Keys.Tab )
					{
						if ( gridView1.FocusedColumn == col_Narration )
						{
							intPrevRow = rowIndex;
							// The Job column is set both before and after MoveNext, so focus is on
							// Job in the row that MoveNext lands on.
							gridView1.FocusedColumn = col_Job; 
							gridView1.MoveNext();
							gridView1.FocusedColumn = col_Job; 
						}
					}
				}
				else
				{
					// An empty editor in a numeric column other than Units is filled with "0.00"
					// before the key is handled.
					if ( gridView1.FocusedColumn.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric )
					{
						if ( gridView1.ActiveEditor != null )
						{
							if ( gridView1.ActiveEditor.Text.Trim() == "" )
							{
								if ( !( gridView1.FocusedColumn == col_Units ) ) gridView1.ActiveEditor.Text = "0.00";
							}
						}
					}

					// Non-numeric cells are posted at once, except Start and Finish when start and
					// finish times are in use.
					if ( gridView1.FocusedColumn.DisplayFormat.FormatType != DevExpress.Utils.FormatType.Numeric ) 
					{
						if ( StartFinishTime == "Yes" )
						{
							if ( gridView1.FocusedColumn != col_Start && gridView1.FocusedColumn != col_Finish )
								gridView1.PostEditor();
						}
						else
							gridView1.PostEditor();
					}

					if ( rowIndex < 0 )
						return;
			
					if ( e.KeyData == Keys.Return )
					{
						// On Enter the row is filled from the previous row through
						// SetPreviousRowValue.
						SetPreviousRowValue( rowIndex );
					}

					if ( e.KeyData == Keys.Return || e.KeyData == Keys.Right || e.KeyData == Keys.Tab )
					{
						grd_TimeSheet.FocusedView.ShowEditor();

						// Leaving Client moves straight to Name and opens its editor.
						if ( gridView1.FocusedColumn == col_Client )
						{
							gridView1.FocusedColumn = col_Name;
							grd_TimeSheet.FocusedView.ShowEditor();
						}
		
						// Leaving WIPDr or Activity sets boolNextRow.
						if ( gridView1.FocusedColumn == col_WIPDr )
						{
							boolNextRow = true;
						}
						if ( gridView1.FocusedColumn == col_Activity )
						{
							boolNextRow = true;				
						}
						// From Narration, Enter moves to the next row at Job or Client, depending
						// on PostTimeByJob. Right or Tab moves to the next row at the column
						// returned by GetVisibleColumn(-1). Both paths record the previous row in
						// intPrevRow.
						if ( gridView1.FocusedColumn == col_Narration )
						{						
							if ( e.KeyData == Keys.Return )
							{
								strColumn = "col_Narration";
								intPrevRow = rowIndex;
								if ( PostTimeByJob == "Yes" )
									gridView1.FocusedColumn = col_Job;
								else
									gridView1.FocusedColumn = col_Client;
								gridView1.MoveNext();

								if ( PostTimeByJob == "Yes" )
									gridView1.FocusedColumn = col_Job;
								else
									gridView1.FocusedColumn = col_Client;
							}
							else
							{
								intPrevRow = rowIndex;
								gridView1.FocusedColumn = gridView1.GetVisibleColumn( -1 );
								gridView1.MoveNext();
								gridView1.FocusedColumn = gridView1.GetVisibleColumn( -1 );
							}
							boolNextRow = true;
							boolMove = false;
						}
						// The last visible column wraps to the next row the same way, with Enter
						// landing on Client.
						if ( gridView1.FocusedColumn.VisibleIndex == ( gridView1.VisibleColumns.Count - 1 ) )
						{
							if ( e.KeyData == Keys.Return )
							{
								intPrevRow = rowIndex;
								gridView1.FocusedColumn = col_Client;
								gridView1.MoveNext();
								gridView1.FocusedColumn = col_Client;
							}
							else
							{
								intPrevRow = rowIndex;
								gridView1.FocusedColumn = gridView1.GetVisibleColumn( -1 );
								gridView1.MoveNext();
								gridView1.FocusedColumn = gridView1.GetVisibleColumn( -1 );
							}
						}
						else
						{
							// When RateAmount is visible, leaving a Rate cell that holds a value
							// other than 0 moves to RateAmount and opens its editor. A zero or
							// null rate moves on normally.
							if (col_RateAmount.VisibleIndex >= 0 )
							{
								if ( gridView1.FocusedColumn == col_Rate )
								{								
									if ( gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_Rate ) != DBNull.Value )
									{
										if ( gridView1.GetRowCellValue( gridView1.FocusedRowHandle, col_Rate ).ToString().Trim() != "0" )
										{
											gridView1.FocusedColumn = col_RateAmount;
											grd_TimeSheet.FocusedView.ShowEditor();
										}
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

	}
}
