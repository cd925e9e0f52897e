/*
 * Runs a weekly time sheet dialog. The Load handler orders the grid columns by registration type
 * and the job-posting setting. It then decides whether the review controls show, using staff type
 * and access rights. After that it calls LoadTS, which sets an empty typed DataTable as the grid
 * source, swaps in fetched batch data through FillData, pads the grid with blank rows, and sets
 * the header fields and unit labels. Form fields such as strAddEditMode, intStaffID, intBatchID
 * and boolReadonly carry state between these steps; FillData sets boolReadonly before Load reads
 * it. Leaving a client cell fills in that row's name, default job, activity and cost centre.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using VelroZo;
using Relate.Collection;
using RelateControls;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace NorbeLor
{	
    public partial class frm_NewTimeSheetDlg : frm_Master
    {	
        //***************************************************************************************
		// Event Procedures                                                                 *
		//***************************************************************************************
        #region EventProcedure
        

        private void txt_grdUnits_Spin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
        {
            // Marking the spin event handled stops the spin buttons and mouse wheel from changing
            // the units value in the grid editor.
            e.Handled = true;
        }

        /// <summary>
        /// Runs once per painted cell. boolProspect is a form field that lives across calls, so
        /// cells painted after the client cell take the prospect result that cell produced.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // The focused row handle is read once so focused prospect rows can be painted in
            // highlight colours instead of blue.
            int f = gridView1.FocusedRowHandle;
            
            if (e.Column == col_Client)
            {
                if (IsProspect(e.CellValue.ToString()))
                {
                    boolProspect = true;
                    
                    // Cells whose text is exactly "0.00" keep their default colour. Any other
                    // text, such as "1.50" or a client code, turns blue.
                    if (e.DisplayText != "0.00")
                    {
                        e.Appearance.ForeColor = Color.Blue;
                    }
                    
                    // This check comes after the blue one, so on the focused row the highlight
                    // colours override the blue.
                    if (e.RowHandle == f)
                    {
                        e.Appearance.ForeColor = SystemColors.HighlightText;
                        e.Appearance.BackColor = SystemColors.HotTrack;
                    }
                }
                else
                    boolProspect = false;
            }
            
            // The flag applies to every column of the row, including the client cell, which is why
            // its colours are set a second time here.
            if (boolProspect == true)
            {
                if (e.DisplayText != "0.00")
                {
                    e.Appearance.ForeColor = Color.Blue;
                }
                
                if (e.RowHandle == f)
                {
                    e.Appearance.ForeColor = SystemColors.HighlightText;
                    e.Appearance.BackColor = SystemColors.HotTrack;
                }
            }
        }


        /// <summary>
        /// Pads the grid with blank rows, measured against filled rows rather than total rows. For
        /// example, with FIXEDROWS at 10 and 3 rows holding a RateID, r is 7 and the loop (0 to r
        /// inclusive) adds 8 rows. If r is zero or less, nothing is added. Any exception, such as a
        /// DataSource that is not a DataTable, is swallowed.
        /// </summary>
        private void FillRowinGrid()
        {
            try
            {
                int rc = GetRowCount();
                int r = FIXEDROWS - rc;

                if (r <= 0)
                    return;

                DataTable dt = null;
                dt = grd_TimeSheet.DataSource as DataTable;

                for (int i = 0; i <= r; i++)
                {
                    // Each entry of the array of nulls leaves its matching cell of the new row
                    // empty.
                    dt.Rows.Add(new Object[50]);		 	
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends a single empty row and assigns the table back as the DataSource. Exceptions are
        /// ignored.
        /// </summary>
        private void FillBlankRowinGrid()
        {
            try
            {
                DataTable dt = null;
                dt = grd_TimeSheet.DataSource as DataTable;
                dt.Rows.Add(new Object[50]);
                grd_TimeSheet.DataSource = dt;
                dt.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Counts only rows with a non-empty RateID, so blank padding rows, whose DBNull turns into
        /// "" with ToString, are not counted. Returns 0 when the grid has no DataTable source.
        /// </summary>
        private int GetRowCount()
        {
            int c = 0;
            DataTable dt = grd_TimeSheet.DataSource as DataTable;
            if (dt == null)
                return 0;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["RateID"].ToString() != "")
                    c = c + 1;
            }
            return c;
        }

        /// <summary>
        /// Unlike GetRowCount, this includes blank padding rows.
        /// </summary>
        private int GetTotalRowCount()
        {
            DataTable dt = grd_TimeSheet.DataSource as DataTable;
            if (dt == null)
                return 0;
            
            return dt.Rows.Count;
        }

        /// <summary>
        /// Loads or reloads the sheet. The staff combo is populated before SetAddEdit. The empty
        /// typed table is set first, and FillData then replaces it with fetched data. _Start gates
        /// the column hiding that depends on settings and access rights.
        /// </summary>
        public void LoadTS(Boolean _Start)
        {
            RelateFunctions.PopulateDescLookUpCombo(cmb_Staff, "Staff", "Code", "Name");
            
            SetAddEdit();

            grd_TimeSheet.DataSource = DataTableColumn();

            boolStartValidating = true;
            FillData();

            // In Add mode, both dates default to today, and the batch number is set only when a
            // batch ID is already known.
            if (strAddEditMode == "Add")
            {
                FillRowinGrid();
                cmb_DatePosted.Date = DateTime.Today;
                cmb_BatchDate.Date = DateTime.Today;
                if (intBatchID > 0)
                    SetBatchNumber(intYrPrefix);
                SetBatchDates();
                BatchNameChange();
                SetColumnName();
            }
            else if ((strAddEditMode == "Edit") || (strAddEditMode == "ReadOnly"))
            {
                // Edit and ReadOnly lock the header controls. ReadOnly also sets boolViewMode,
                // which makes the client key handler ignore F3 and shortcuts.
                GetBatchAccountableUnits(true);
                SetBatchComboBox();
                SetBatchNumber(intYrPrefix);
                SetBatchDates();
                SetColumnName();
                DisableHeaderControls();

                if (strAddEditMode == "ReadOnly")
                    boolViewMode = true;

                FillRowinGrid();

                setTotalUnits();
            }

            // When the dialog is opened from a client, the staff cannot be changed.
            if (OpenfromClient)
            {
                cmb_Staff.ReadOnly = true;
                lbl_Staff.ReadOnly = true;
            }
            
            if (_Start == true)
            {
                if (RelateSettings.UseActivity == "No")
                {
                    col_Activity.VisibleIndex = -1;
                }
                
                if (RelateSettings.UseCostCentre == "No")
                {
                    col_Cost.VisibleIndex = -1;
                }
                
                if (RelateFunctions.GetAccessRight("", "", "Pass Time Sheets") == false)
                {
                    col_Pass.VisibleIndex = -1;
                }
            }

            // lblTotAccHours was set by FillData from the AccUnits of the first fetched row.
            lbl_AccountableHours.Text = lblTotAccHours.Text;
            
            // The comparison is made on the upper-cased setting, so case does not matter. Any
            // other value gets the "Units" wording.
            if (RelateSettings.TimeUnitType.ToUpper() == "HOURS AND MINUTES")
            {
                lblHours1.Text = "Total Hours Entered";
                lblHours2.Text = "Accountable Hours";
                lblHours3.Text = "Hours Outstanding";
                lblHours4.Text = "Total Hours Entered";
                lblHours5.Text = "Accountable Hours";
                lblHours6.Text = "Hours Outstanding";
                label5.Text = "Prospects (Hours)";
            }
            else
            {
                lblHours1.Text = "Total Units Entered";
                lblHours2.Text = "Accountable Units";
                lblHours3.Text = "Units Outstanding";
                lblHours4.Text = "Total Units Entered";
                lblHours5.Text = "Accountable Units";
                lblHours6.Text = "Units Outstanding";
                label5.Text = "Prospects (Units)";
            }

            if (_Start == true)
            {
                if (RelateFunctions.GetAccessRight("", "", "Display Chargeout Rates") == false)
                {
                    col_RateAmount.VisibleIndex = -1;
                    col_Amount.VisibleIndex = -1;
                    lblTotAmt.Visible = false;
                }
            }

            // The staff ID comes from the combo's display text. It drives the start/finish column
            // visibility and the default WIP codes.
            int empId = RelateFunctions.GetCodeDescID("Staff", "Code", "Name", cmb_Staff.Text.Trim());

            StartFinishTime = RelateFunctions.GetString("Staff", "StartFinishTime", empId);

            strDefWIPCode = objAccUnitData.GetDefaultWIPCode(empId);
            strDefNonWIPCode = objAccUnitData.GetDefaultNonWIPCode(empId);

            // Only the exact value "Yes" keeps the Start and Finish columns. Any other value,
            // including empty, hides both.
            if (StartFinishTime == "Yes")
            {
                // Nothing to do here
            }
            else
            {
                col_Start.VisibleIndex = -1;
                col_Finish.VisibleIndex = -1;
            }

            // Restores the saved size and position of the form.
            SaveFrmDimensions objDim = new SaveFrmDimensions();
            objDim.GetParameters(this);

            // Cleared last, so the programmatic field updates made while loading do not count as
            // user changes.
            boolControlChanged = false;
            boolStart = false;
        }

        private void frm_NewTimeSheetDlg_Load(object sender, System.EventArgs e)
        {
            // Calls the grid view's non-public RefreshVisibleColumnsList through reflection before
            // any VisibleIndex is reassigned below.
            System.Reflection.MethodInfo mi = typeof(GridView).GetMethod("RefreshVisibleColumnsList",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.InvokeMethod);
            mi.Invoke(gridView1, null);
            
			// The Architects registration or job-based posting puts Job first, captions Name as
			// "Description" and uses the plain name editor for Client. Otherwise Client comes
			// first with the client lookup editor.
			if ((RelateVariables.RegistrationType == "Architects") || (PostTimeByJob == "Yes"))
			{
			    col_Job.VisibleIndex = 0;
                col_Name.VisibleIndex = 1;
                col_Name.Caption = "Description";
                col_Client.VisibleIndex = 2;
                gridView1.FocusedColumn = col_Job;
                col_Client.ColumnEdit = txt_grdName;
                col_Job.AbsoluteIndex = 1;
                col_Client.AbsoluteIndex = 3;
			}
			else
			{
			    col_Client.VisibleIndex = 0;
                col_Name.VisibleIndex = 1;
                col_Name.Caption = "Name";
                col_Job.VisibleIndex = 2;
                gridView1.FocusedColumn = col_Client;
                col_Client.ColumnEdit = txt_grdClient;
                col_Job.AbsoluteIndex = 3;
                col_Client.AbsoluteIndex = 1;
			}

						
			// The prospect panel and its data load only when PostProspectWIP is "Yes".
			if (RelateSettings.PostProspectWIP == "Yes")
			{
				pnlProspect.Visible = true;
				GetProspects();
			}
			else
				pnlProspect.Visible = false;
				
				
            // In Add mode the review controls are hidden, and the focused-cell and selected-row
            // colours are set to plain window colours so no row looks selected.
            if (strAddEditMode == "Add")
            {
				lblRev.Visible = false;
				lblRevBy.Visible = false;
				lblRevOn.Visible = false;
				chkRev.Visible = false;
				txtRevBy.Visible = false;
				txtRevOn.Visible = false;
				
				gridView1.FocusRectStyle = DrawFocusRectStyle.None;
				gridView1.Appearance.FocusedCell.BackColor = SystemColors.Window;
                gridView1.Appearance.FocusedCell.ForeColor = SystemColors.WindowText;
                gridView1.Appearance.SelectedRow.BackColor = SystemColors.Window;
                gridView1.Appearance.SelectedRow.ForeColor = SystemColors.WindowText;
                gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
                gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            }
            else
            {   
                lblRevBy.Visible = false;
				lblRevOn.Visible = false;
				txtRevBy.Visible = false;
				txtRevOn.Visible = false;

				txtRevBy.ReadOnly = true;
				txtRevOn.ReadOnly = true;
				
				// Decides whether the review checkbox shows, using the intStaffID record and
				// comparing it with intAccessStaffID. A Sysadm always sees it. Without the "Review
				// Time Sheets" right it is hidden. A Partner sees it for their own sheet or when
				// they are the PartnerID of the access staff; a Manager sees it only as the
				// ManagerID of the access staff, never for their own; "Other" hides it. For
				// example, staff 5 as Partner with access staff 9 whose PartnerID is 5 shows the
				// checkbox. Any other StaffType leaves the controls unchanged.
				if (RelateFunctions.GetString("Staff", "Sysadm", intStaffID) == "Yes")
				{
					lblRev.Visible = true;
					chkRev.Visible = true;
				}
				else
				{
					if (RelateFunctions.GetAccessRight("", "", "Review Time Sheets") == false)
					{
						lblRev.Visible = false;
						chkRev.Visible = false;
					}
					else
					{
						if (RelateFunctions.GetString("Staff", "StaffType", intStaffID) == "Partner")
						{                          
							if (intStaffID == intAccessStaffID)
							{
								lblRev.Visible = true;
								chkRev.Visible = true;
							}
							else
							{
								int mgrID = RelateFunctions.GetIntFieldValue("Staff", "PartnerID", "Where ID=" + intAccessStaffID.ToString());
							
								if (intStaffID == mgrID)
								{
									lblRev.Visible = true;
									chkRev.Visible = true;
								}
								else
								{
									lblRev.Visible = false;
									chkRev.Visible = false;
								}
							}
						}
						else if (RelateFunctions.GetString("Staff", "StaffType", intStaffID) == "Manager")
						{                          
							if (intStaffID == intAccessStaffID)
							{
								lblRev.Visible = false;
								chkRev.Visible = false;
							}
							else
							{
								int mgrID = RelateFunctions.GetIntFieldValue("Staff", "ManagerID", "Where ID=" + intAccessStaffID.ToString());

								if (intStaffID == mgrID)
								{
									lblRev.Visible = true;
									chkRev.Visible = true;
								}
								else
								{
                                    lblRev.Visible = false;
                                    chkRev.Visible = false;
                                }
							}
						}
						else if (RelateFunctions.GetString("Staff", "StaffType", intStaffID) == "Other")
						{
							lblRev.Visible = false;
							chkRev.Visible = false;
						}
					}
				}
			}

			// This runs after the role checks and overrides them: with review enforcement off or
			// unset, all review controls are hidden.
			if ((RelateSettings.EnforceTSReview == "No") || (RelateSettings.EnforceTSReview == ""))
			{
				lblRev.Visible = false;
				lblRevBy.Visible = false;
				lblRevOn.Visible = false;
				chkRev.Visible = false;
				txtRevBy.Visible = false;
				txtRevOn.Visible = false;
			}

            // The unit type is passed to the helper objects before LoadTS uses them.
            ActiveRowObj.TimeUnitType = RelateSettings.TimeUnitType;
            objAccUnitData.TimeUnitType = RelateSettings.TimeUnitType;
            
			// Passing true applies the one-time column hiding for activity, cost centre, pass and
			// chargeout rates.
			LoadTS(true);

			grd_TimeSheet.Focus();

            if (strAddEditMode == "Edit")
            {
                this.ActiveControl = txt_RefNo;
            }
            else
            {
                this.ActiveControl = cmb_BatchName;
            }
            
            boolControlChanged = false;
			// Restores the hide-weekend choice stored in the registry. Only "Yes" ticks the box.
			string hiddenWeekend = GetHideWeekEndRegistry();
			if (hiddenWeekend == "Yes")
			{
				chkHideWeekend.Checked = true;
			}

            // boolReadonly was set by FillData during LoadTS. The switch to ReadOnly therefore
            // happens after LoadTS has already run in the earlier mode, and it hides the editing
            // toolbar items.
            if (boolReadonly)
            {
                strAddEditMode = "ReadOnly";
                chkRev.Enabled = false;
                txt_RefNo.ReadOnly = true;
                tbn_SaveNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                tbn_Pass.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                tbn_PassAll.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                tbn_Delete.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                tb_Notes.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                bar1.Visible = false;
                btn_Clock.Enabled = false;
            }

            if (strAddEditMode == "ReadOnly")
            {
                // boolLastYear is set by SetBatchNumber when the batch name was not in the combo
                // list. Then only a super user keeps the review checkbox enabled.
                if ((boolLastYear == true) && (RelateVariables.SuperUser == false))
                {
                    chkRev.Enabled = false;
                }
            }
            ResizeDialog();
        }

        /// <summary>
        /// Builds the batch name only when BatchPeriod is "Week". For example, year 24 and batch ID
        /// 7 give "24/Week No.  7", because PadLeft(2,' ') turns "7" into " 7". A name missing from
        /// the combo list is added and selected, and boolLastYear is set.
        /// </summary>
        private void SetBatchNumber(int intYear)
        {
            string strBatchNo = "";
            //Get Batch Number
            string strBatchNumber = intBatchID.ToString();
            strBatchNumber = strBatchNumber.PadLeft(2, ' ');

            if (RelateSettings.BatchPeriod == "Week")
            {
                strBatchNo = intYear.ToString() + "/" + RelateSettings.BatchPeriod + " No. " + strBatchNumber;
            }

            if (cmb_BatchName.Items.IndexOf(strBatchNo) >= 0)
            {
                cmb_BatchName.Text = strBatchNo;
            }
            else
            {
                cmb_BatchName.Items.Add(strBatchNo);
                cmb_BatchName.Text = strBatchNo;
                boolLastYear = true;
            }
        }

        /// <summary>
        /// Locks the staff, batch name and both date fields. EnableHeaderControls reverses exactly
        /// these five.
        /// </summary>
        private void DisableHeaderControls()
        {
            cmb_Staff.ReadOnly = true;
            lbl_Staff.ReadOnly = true;
            cmb_BatchName.ReadOnly = true;
            cmb_BatchDate.ReadOnly = true;
            cmb_DatePosted.ReadOnly = true;
        }

        private void EnableHeaderControls()
        {
            cmb_Staff.ReadOnly = false;
            lbl_Staff.ReadOnly = false;
            cmb_BatchName.ReadOnly = false;
            cmb_BatchDate.ReadOnly = false;
            cmb_DatePosted.ReadOnly = false;
        }

		
		/// <summary>
		/// Builds the grid's column schema: IDs and codes as strings, units, rates and the Mon–Sun
		/// day columns as Double, Passed and Reviewed as Boolean. LoadTS sets it as the source
		/// before FillData replaces it. Returns null if building fails.
		/// </summary>
		private DataTable DataTableColumn()
		{
			try
			{            
				DataTable dt = new DataTable();
				dt.Columns.Add("ID", System.Type.GetType("System.String"));
				dt.Columns.Add("BatchID", System.Type.GetType("System.String"));
				dt.Columns.Add("BatchNo", System.Type.GetType("System.String"));
				dt.Columns.Add("StaffID", System.Type.GetType("System.String"));
				dt.Columns.Add("PostDate", System.Type.GetType("System.DateTime"));
				dt.Columns.Add("BatchDate", System.Type.GetType("System.DateTime"));
				dt.Columns.Add("RefNo", System.Type.GetType("System.String"));
				dt.Columns.Add("AccUnits", System.Type.GetType("System.String"));
				dt.Columns.Add("BatchTotal", System.Type.GetType("System.String"));
				dt.Columns.Add("CheckTotal", System.Type.GetType("System.String"));
				dt.Columns.Add("Narration", System.Type.GetType("System.String"));
				dt.Columns.Add("TranDate", System.Type.GetType("System.String"));
				dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
				dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
				dt.Columns.Add("CostCode", System.Type.GetType("System.String"));
				dt.Columns.Add("WIPDrCode", System.Type.GetType("System.String"));
				dt.Columns.Add("WIPDrDesc", System.Type.GetType("System.String"));
				dt.Columns.Add("ActivityCode", System.Type.GetType("System.String"));
				dt.Columns.Add("Units", System.Type.GetType("System.Double"));
				dt.Columns.Add("RateID", System.Type.GetType("System.String"));
				dt.Columns.Add("Rate", System.Type.GetType("System.Double"));
				dt.Columns.Add("Mon", System.Type.GetType("System.Double"));
				dt.Columns.Add("Tue", System.Type.GetType("System.Double"));
				dt.Columns.Add("Wed", System.Type.GetType("System.Double"));
				dt.Columns.Add("Thu", System.Type.GetType("System.Double"));
				dt.Columns.Add("Fri", System.Type.GetType("System.Double"));
				dt.Columns.Add("Sat", System.Type.GetType("System.Double"));
				dt.Columns.Add("Sun", System.Type.GetType("System.Double"));
				dt.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
				dt.Columns.Add("DiscPercent", System.Type.GetType("System.String"));
				dt.Columns.Add("DiscAmount", System.Type.GetType("System.String"));
				dt.Columns.Add("SurchargePercent", System.Type.GetType("System.String"));
				dt.Columns.Add("SurchargeAmount", System.Type.GetType("System.String"));
				dt.Columns.Add("Cap", System.Type.GetType("System.String"));
				dt.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
				dt.Columns.Add("CostRate", System.Type.GetType("System.String"));
				dt.Columns.Add("CostAmount", System.Type.GetType("System.String"));
				dt.Columns.Add("Balance", System.Type.GetType("System.String"));
				dt.Columns.Add("Passed", System.Type.GetType("System.Boolean"));
				dt.Columns.Add("CreatedBy", System.Type.GetType("System.String"));
				dt.Columns.Add("CreatedOn", System.Type.GetType("System.String"));
				dt.Columns.Add("LastChangedBy", System.Type.GetType("System.String"));
				dt.Columns.Add("LastChangedOn", System.Type.GetType("System.String"));
				dt.Columns.Add("Clock", System.Type.GetType("System.String"));
				dt.Columns.Add("Name", System.Type.GetType("System.String"));
				dt.Columns.Add("Reviewed", System.Type.GetType("System.Boolean"));
				dt.Columns.Add("ReviewedBy", System.Type.GetType("System.Int32"));
				dt.Columns.Add("ReviewedOn", System.Type.GetType("System.DateTime"));
				dt.Columns.Add("StartTime", System.Type.GetType("System.DateTime"));
				dt.Columns.Add("FinishTime", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("MultyID", System.Type.GetType("System.String"));

				return dt;
			}
			catch
			{
				return null;
			}
		}
		
		/// <summary>
		/// Loads the batch for intBatchID, intStaffID and intYrPrefix through TimeSheetData, using
		/// both the shared connection and a new browse connection. Architects use a separate fetch
		/// that does not take PostTimeByJob.
		/// </summary>
		public void FillData()
		{
			TimeSheetData objTSData = new TimeSheetData();
			objTSData.Connection = RelateVariables.Conn;
			objTSData.TimeUnitType = RelateSettings.TimeUnitType;
			objTSData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
			objTSData.BatchID = intBatchID;
			objTSData.StaffID = intStaffID;
			objTSData.YrPrefix = intYrPrefix;
			objTSData.DefaultCostCode = RelateFunctions.GetString("CostCentre","Code", RelateSettings.DefaultCostCentreID);
			
            if (RelateVariables.RegistrationType == "Architects")
				grd_TimeSheet.DataSource = objTSData.FetchNewBatchDataForArchitect(RelateFunctions.GetWIPDateFormat(), strYearFlag);
			else
				grd_TimeSheet.DataSource = objTSData.FetchNewBatchData(RelateFunctions.GetWIPDateFormat(), strYearFlag, PostTimeByJob);
			
            // A Sysadm staff record is never read-only. Otherwise the sheet becomes read-only when
            // the fetch reports Reviewed as "Yes".
            if (RelateFunctions.GetString("Staff", "Sysadm", intStaffID) ==  "Yes")
				boolReadonly = false;
			else
			{
				if (objTSData.Reviewed == "Yes")
					boolReadonly = true;
			    else
			    {
					boolReadonly = false;
			    }
			}
			DataTable dt = null;
			dt = grd_TimeSheet.DataSource as DataTable;
			// Header values are taken from the first row only; the break ends the loop after one
			// pass. With no rows, the header fields keep their current values.
			foreach (DataRow datarow in dt.Rows)
			{
				dtPostDate = Convert.ToDateTime(datarow["POSTDATE"].ToString());
				dtBatchDate = Convert.ToDateTime(datarow["BATCHDATE"].ToString());

				cmb_BatchDate.Date = dtBatchDate;
				cmb_DatePosted.Date = dtPostDate;

				// AccUnits is shown with two decimals, for example 37.5 becomes "37.50".
				dblAccUnits = Convert.ToDouble(datarow["AccUnits"].ToString());
				
                lblTotAccHours.Text = dblAccUnits.ToString("0.00");
				
				cmb_BatchName.Text= datarow["BatchNo"].ToString();
				txt_RefNo.Text = datarow["RefNo"].ToString();
				
				
				
				// The review fields are filled only for users with the review right while review
				// is enforced. A ReviewedBy of 0 leaves the name blank, and ReviewedOn is shown as
				// dd/MM/yyyy.
				if (RelateFunctions.GetAccessRight("", "", "Review Time Sheets") == true)
				{
					if (RelateSettings.EnforceTSReview == "Yes")
					{
						if (Convert.ToBoolean(datarow["Reviewed"].ToString()))
						{
							chkRev.Checked = true;

							txtRevBy.Text = "";
							int i = Convert.ToInt32(datarow["ReviewedBy"].ToString());
							if (i != 0)
							{
								txtRevBy.Text = RelateFunctions.GetString("Staff", "Name", Convert.ToInt32(i));
							}
							if (datarow["ReviewedOn"] != System.DBNull.Value)
							{
								txtRevOn.Text = Convert.ToDateTime(datarow["ReviewedOn"].ToString()).ToString("dd/MM/yyyy");
							}
							
							txtRevOn.ReadOnly = true;
							txtRevBy.ReadOnly = true;
						}	
						else
						{
							chkRev.Checked = false;

							txtRevBy.Text = "";
							txtRevOn.Text = "";
						}
					}
				}
			
			    break;
			}

			// Edit and ReadOnly both make the same SetRowReadOnly(0) call.
			if (strAddEditMode == "Edit") 
				SetRowReadOnly(0);
			if (strAddEditMode == "ReadOnly") 
				SetRowReadOnly(0);

				
			// The handler is detached so that setting the staff text in code does not run the
			// staff-change logic. It is reattached straight after.
			cmb_Staff.EditValueChanged -= new System.EventHandler(cmb_Staff_SelectedValueChanged);

            cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", Convert.ToInt32(intStaffID));
				
			cmb_Staff.EditValueChanged += new System.EventHandler(cmb_Staff_SelectedValueChanged);
		}

		private void grd_TimeSheet_Click(object sender, System.EventArgs e)
		{
			// The click flag is set before SetFocusStyle runs.
			boolClick = true;
			SetFocusStyle();
		}

		//Client Double Click
		private void OpenClientLookup(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			OpenClient();
		}

		private void txt_grdClient_Enter(object sender, System.EventArgs e)
		{
			// The client value on entry is kept so that Leave can tell whether the client really
			// changed before it applies defaults.
			strOldClient = Convert.ToString(gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client));
		}

		private void txt_grdClient_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (boolViewMode == true)
				return;
			
			// F3 opens the client search. Any key, F3 included, is then passed to InvokeShortCut.
			// In view mode both are skipped.
			if (e.KeyCode.ToString() == "F3")
			{
				//Open Client Search Screen
				OpenClient();
			}
			InvokeShortCut(e);
		}
		
		private void txt_grdClient_Leave(object sender, System.EventArgs e)
		{
            try
			{
				int r =0;
				r = gridView1.FocusedRowHandle;
				// Nothing is done when no column is focused or the row handle is negative.
				if (gridView1.FocusedColumn == null) return;
				if (r < 0) return; // this occures when clicked outside rows
				
				// With no client, the job column is locked unless posting is by job, where Job is
				// the first column and must stay editable.
				if (GetCellValue(gridView1.FocusedRowHandle, col_Client) == "")
				{
					if (PostTimeByJob != "Yes")
					{
						col_Job.OptionsColumn.ReadOnly = true;
                        col_Job.OptionsColumn.AllowFocus = false;
					}
					return;
				}
				
                col_Job.OptionsColumn.ReadOnly = false;
                col_Job.OptionsColumn.AllowFocus = true;

				// The client's name is written to the Name cell on every leave, even when the
				// client did not change.
				int intClientID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
				
                gridView1.SetRowCellValue(r, col_Name, RelateFunctions.GetString("Client", "Name", intClientID));

				objAccUnitData.Connection = RelateVariables.Conn;

                // Defaults are applied only when the client code differs from the value saved on
                // Enter.
                if (strOldClient != GetCellValue(gridView1.FocusedRowHandle, col_Client))
				{
					int JobID;
					int ClientID;
					string strJobCode;
					
					//Default Job
					if (GetCellValue(gridView1.FocusedRowHandle, col_Job) == "")
					{
						// The client's default job is used first. The staff's DefJobCode is used
						// only if it resolves to a job of this client (GetJobID above 0).
						string strDefJob = objAccUnitData.GetDefaultJobCode(intClientID);

                        if (strDefJob.Trim() == "")
						{
							string strJobDefStaff = RelateFunctions.GetString("Staff", "DefJobCode", intStaffID);
						
							if (strJobDefStaff.Trim() != "")
							{
								if (RelateFunctions.GetJobID(intClientID, "Code", strJobDefStaff.Trim()) > 0)
									strDefJob = strJobDefStaff.Trim();
							}
						}
						gridView1.SetRowCellValue(r, col_Job, strDefJob);
					}

					//Default Activity
					JobID = 0;
					ClientID = 0;
					strJobCode = "";
					strJobCode = gridView1.GetRowCellValue(r, col_Job).ToString();
					// The job code is checked by resolving it to a job and reading that job's
					// ClientID. A result of zero or less clears the job cell.
					JobID = Convert.ToInt32(RelateFunctions.GetJobID(intClientID, "Code", strJobCode));
					ClientID = RelateFunctions.GetIntFieldValue("Job", "ClientID", "Where ID = " + JobID.ToString());
							
					// Once the fallback is taken, it is stored in the field, so later rows reuse
					// it without looking up the setting again.
					if (strDefActivityCode == "")
						strDefActivityCode = RelateSettings.DefaultActivityCode;

                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Activity, strDefActivityCode);

					if (ClientID <= 0)
					{
						gridView1.SetRowCellValue(r, col_Job, "");
					}
					else
					{
						int intClID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
						int intJobId = JobID;
						int jobCostCentre = RelateFunctions.GetIntFieldValue("Job", "CostCentreID", "Where id = " + intJobId.ToString());
						int intStaffCostCentre = 0;


						// A job with no cost centre falls back to the default cost centre.
						if (jobCostCentre == 0)
							jobCostCentre = RelateSettings.DefaultCostCentreID;

						// An empty job cell means the staff's cost centre is used, or the default
						// when the staff has none.
						if (GetCellValue(r, col_Job) == "")
						{
							// user tabbing
							intStaffCostCentre = RelateFunctions.GetIntFieldValue("Staff", "CostCentreID", "Where id = " + intStaffID.ToString());
							if (intStaffCostCentre != 0)
							{
                                string strCost = RelateFunctions.GetString("CostCentre", "Code", intStaffCostCentre);
                                gridView1.SetRowCellValue(r, col_Cost, strCost);
							}
							else
							{
							    string strCost = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                gridView1.SetRowCellValue(r, col_Cost, strCost);
							}
						}
						else
						{
							//user clicking
							if ((RelateSettings.StaffCostCentreTime == "No") || (RelateSettings.StaffCostCentreTime == ""))
							{
								if (jobCostCentre != 0)
								{
                                    gridView1.SetRowCellValue(r, col_Cost, RelateFunctions.GetString("CostCentre", "Code", jobCostCentre));
								}
								else
								{
								    string strCost = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                    gridView1.SetRowCellValue(r, col_Cost, strCost);
								}
							}
							else
							{
                                intStaffCostCentre = RelateFunctions.GetIntFieldValue("Staff", "CostCentreID", "Where id = " + intStaffID.ToString());
                                if (intStaffCostCentre != 0)
                                {
									string strCost = RelateFunctions.GetString("CostCentre", "Code", intStaffCostCentre);
                                    gridView1.SetRowCellValue(r, col_Cost, strCost);
                                }
                                else
                                {
									string strCost = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                    gridView1.SetRowCellValue(r, col_Cost, strCost);
                                }
							}
						}
					}
				}
			}
			finally
			{}
		}
		#endregion   //EventProcedure
	}
}
