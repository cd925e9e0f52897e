/*
 * Sets up a fax communication dialog and saves a small part of it back. The load handler lays out
 * the From/To rows for inbound or outbound direction and fills the lookup combos from the
 * database. It then applies Add, Edit or View mode and pre-selects client, supplier or job from
 * the calling context held in strType and intTypeID, and ends by making the linking combos
 * read-only. The status and end date/time handlers set boolChanged. Save & Close checks
 * boolChanged and, when it is set, writes only status, completion flag, follow-up date and end
 * date to the Communication row intUniqueID. Selecting an attachment extracts every attachment of
 * the stored message file to numbered temp folders before opening the chosen one.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraTreeList.Localization;
using Relate.Collection;
using VelroZo;
using RelateControls;
using MstHtmlEditor;
using Quiksoft.EasyMail.Parse;

namespace NorbeLor
{
	public partial class frm_CommunicationFaxDlg : NorbeLor.frm_Master
	{
        #region Load Events

        /// <summary>
        /// Runs the setup inside try/finally after locking window drawing, so the window is
        /// unlocked and the cursor restored even if a lookup query throws.
        /// </summary>
        private void frm_CommunicationFaxDlg_Load(object sender, System.EventArgs e)
		{
            Cursor.Current = Cursors.WaitCursor;

            SaveFrmDimensions objSave = new SaveFrmDimensions();
            objSave.GetParameters(this);
            string clientType="";
            // When departments are in use, a stored value of "Yes" checks the box and "No" or
            // empty unchecks it; any other value leaves the designer's state.
            string strStatus = GetShowAllFolderStatusInRegistry("Status");
            if (RelateSettings.UseDepartment == "Yes")
            {
                if (strStatus == "Yes")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Checked;
                }

                if (strStatus == "No" || strStatus == "")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Unchecked;
                }
            }
            // Without departments the box is forced on and disabled, so all folders are always
            // shown.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;                
            }
            // Attached only after the initial state is set, so the assignments above do not raise
            // chk_ShowAllFolders_CheckStateChanged during load.
            chk_ShowAllFolders.CheckStateChanged += new EventHandler(chk_ShowAllFolders_CheckStateChanged);

            RelateFunctions.LockWindow(Handle);

            try
            {
                this.TopMost = true;

                // Hide attachments control
                lvw_Attachments.Height = 0;

                // if direction=In , text change....
                if (strDirection == "In")
                {
                    // Inbound puts the outside party (cmb_FromTo) on the top row with tab index 0
                    // and staff below; the else branch swaps the two rows so staff is entered
                    // first.
                    lbl_FromTo.Text = "From";
                    lbl_FromTo.Top = 12;
                    cmb_FromTo.Top = 10;
                    cmb_FromTo.TabIndex = 0;

                    lbl_Staff.Text = "To";
                    lbl_Staff.Top = 36;
                    cmb_Staff.Top = 34;
                    cmb_Staff.TabIndex = 1;

                    lbl_TimeIn.Text = "Time In";
                }
                else
                {
                    lbl_Staff.Text = "From";
                    lbl_Staff.Top = 12;
                    cmb_Staff.Top = 10;
                    cmb_Staff.TabIndex = 0;

                    lbl_FromTo.Text = "To";
                    lbl_FromTo.Top = 36;
                    cmb_FromTo.Top = 34;
                    cmb_FromTo.TabIndex = 1;

                    lbl_TimeIn.Text = "Time Out";
                }


                tbn_Next.Visibility = BarItemVisibility.Never;
                tbn_Next.Enabled = false;
                tbn_Previous.Visibility = BarItemVisibility.Never;
                tbn_Previous.Enabled = false;

                // Display text is "Name [Code]", or just the name when Code is empty; for example
                // name Smith with code S01 shows "Smith [S01]". Only rows with ClientType 'Client'
                // are listed.
                RelateFunctions.PopulateLookUpCombo(cmb_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And C.ClientType='Client' Order By N.Name, C.Code");
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");

                RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_Staff);
                RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);
                RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");
                RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");
                RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);
                RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");

                // Stage and weighting choices come from distinct values already stored on
                // Communication rows, not from a lookup table.
                string strSQL = "Select Distinct Stage as Description From Communication Order By Description";
                RelateFunctions.PopulateCombo(cmb_Stage, strSQL);

                strSQL = "Select Distinct Weighting as Description From Communication Order By Description";
                RelateFunctions.PopulateCombo(cmb_Weighting, strSQL);

                strSQL = "Select Distinct CallType as Description From Communication Order By Description";

                // Edit and View both load the existing record; in Add mode objCommData is left for
                // the defaults set below.
                if (strMode == "Edit") this.PopulateData(intUniqueID);
                if (strMode == "View") { PopulateData(intUniqueID);}
                    
                

                // A staff caller sets StaffID in every mode, which the Add branch then uses for
                // the staff combo.
                if (strType == "Staff") objCommData.StaffID = intTypeID;

                if (strMode == "Add")
                {
                    // if Client Id > 0 and Call from Client Form...from Menu...
                    if (strType == "Client" && intTypeID > 0) objCommData.ClientID = intTypeID;

                    // if Supplier Id > 0 and Call from Supplier Form...from Menu...
                    if (strType == "Supplier" && intTypeID > 0) objCommData.SupplierID = intTypeID;


                    // New records start with the job locked, start date today, start time now and
                    // priority Normal; end date and time stay disabled until a status is chosen.
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    lbl_Job.ReadOnly = true;

                    this.cmb_StartDate.Date = System.DateTime.Today;
                    this.cmb_StartTime.Text = RelateFunctions.GetTime(System.DateTime.Now);
                    this.cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf("Normal");

                    cmb_EndDate.Enabled = false;
                    cmb_EndTime.Enabled = false;
                    // Defaults to the calling staff member when one was passed, otherwise to the
                    // logged-in staff ID.
                    if (objCommData.StaffID > 0) cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);
                    else cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", RelateVariables.StaffID);


                    // Radio indices map as 0 Client, 1 Contact, 2 Prospect, 3 Supplier, and
                    // strIndexOn mirrors the choice. A client whose ClientType is "Prospect" gives
                    // index 2; an unlisted type leaves the index unchanged but still becomes
                    // strIndexOn.
                    if (strType == "Supplier")
                    {
                        rdg_Indexon.SelectedIndex = 3;
                        strIndexOn = "Supplier";
                    }
                    else
                    {
                        if (intTypeID > 0 && strType == "Client")
                        {
                            clientType = RelateFunctions.GetString("Client", "ClientType", intTypeID);
                            strIndexOn = clientType;

                            if (clientType == "Client") rdg_Indexon.SelectedIndex = 0;
                            if (clientType == "Contact") rdg_Indexon.SelectedIndex = 1;
                            if (clientType == "Prospect") rdg_Indexon.SelectedIndex = 2;
                        }
                        else
                        {
                            rdg_Indexon.SelectedIndex = 0;
                            strIndexOn = "Client";
                        }
                    }




                    // The client text-changed handler is not attached yet, so for non-Architects
                    // registrations it is called directly to apply the prefilled client. The
                    // Communication button is enabled only when a client ID was supplied.
                    if (intCID > 0)
                    {
                        cmb_Client.Text = GetClientNameCode(intCID).Trim();
                        if (RelateVariables.RegistrationType.Trim() == "Architects")
                        {
                        }
                        else cmb_Client_TextChanged(this, null);

                        tbn_Communication.Enabled = true;
                    }
                    else tbn_Communication.Enabled = false;
                }

		        // Supplier context, unless the mail-merge type is Supplier: locks the supplier
		        // choice and fills From/To with the supplier's name.
		        if(strType == "Supplier" && strMailMargeType != "Supplier")
		        {       objCommData.SupplierID = intTypeID;
                        cmb_FromTo.Text = RelateFunctions.GetString("Supplier", "Name", objCommData.SupplierID);
                        cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
                        RelateFunctions.MakeReadOnly(cmb_Supplier, true);
                        rdg_Indexon.Enabled = false;
                        tvw_Generic.Enabled = true;
                        lbl_Supplier.ReadOnly = true;
                        tbn_Communication.Enabled = false;
		        }
		        // Client context, except for mail merges of type Client/Prospects/Contacts or Job:
		        // binds the record to intTypeID and locks the client choice.
		        if((strType == "Client" ||clientType=="Contact"||clientType=="Prospect")&& (strMailMargeType != "Client/Prospects/Contacts"&& strMailMargeType!="Job"))
		        {
		            objCommData.ClientID = intTypeID;

		            RelateFunctions.MakeReadOnly(cmb_Client, true);
		            rdg_Indexon.Enabled = false;
		            lbl_Client.ReadOnly = true;
                    // Contacts and prospects are shown in cmb_ContactProspect; cmb_Client is
                    // filled only when the caller is a plain Client.
                    if (clientType == "Contact" || clientType == "Prospect")
                    {
                        cmb_ContactProspect.Text = objCommData.GetClientNameWithCode();
                        RelateFunctions.MakeReadOnly(cmb_ContactProspect, true);
                    }
		            if (strType == "Client") cmb_Client.Text = objCommData.GetClientNameWithCode();
		            tvw_Generic.Enabled = true;
		            cmb_FromTo.Text = objCommData.ClientName;
                    tbn_Communication.Enabled = true;

                    // Jobs are loaded only when IsClient accepts the client text, filtered by its
                    // ClientID; SetSingleJobToDefault receives the mode.
                    if (IsClient(cmb_Client.Text))
                    {
                        RelateFunctions.MakeEnabled(cmb_Job, true);
		                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = "+ objCommData.ClientID.ToString() +" ");
                        RelateFunctions.SetSingleJobToDefault(cmb_Job, strMode);
		            }
		        }

                // Job context: opens the shared connection if closed and fetches the job to find
                // its client. It then locks both the client and job combos on that pair.
                if (strType == "Job" && strMailMargeType != "Job")
                {
                    if (RelateVariables.Conn.State == ConnectionState.Closed) RelateVariables.Conn.Open();

                    Job objJob = new Job();
                    objJob.Connection = RelateVariables.Conn;
                    objJob.ID = intTypeID;

                    objJob.FetchData();

                    objCommData.ClientID = objJob.ClientID;
                    objCommData.JobID = intTypeID;

                    RelateFunctions.MakeReadOnly(cmb_Client, true);
                    rdg_Indexon.Enabled = false;
                    lbl_Client.ReadOnly = true;

                    cmb_Client.Text = objCommData.GetClientNameWithCode();

                    tvw_Generic.Enabled = true;
                    cmb_FromTo.Text = objCommData.ClientName;

                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");

                    cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                    RelateFunctions.MakeReadOnly(cmb_Job, true);

                    lbl_Job.ReadOnly = true;

                    tbn_Communication.Enabled = true;
                }

                // For non-Architects registrations the text-changed handler is attached last, so
                // the programmatic client text set above does not trigger it a second time.
                if (RelateVariables.RegistrationType.Trim() == "Architects") // no functionality
                {
                }
                else cmb_Client.TextChanged += new System.EventHandler(cmb_Client_TextChanged);
            
            }
            finally
            {
                // Always runs: focuses the body editor, restores the cursor, repaints and unlocks
                // drawing.
                this.ActiveControl = winHtml_Body;
                Cursor.Current = Cursors.Default;
                this.Refresh();
                RelateFunctions.UnLockWindow();
            }

            // Runs after the window is unlocked and the client/job fields are settled.
            ChangeClientJobLocation();

            // Architects registrations apply translated captions; others restore the original
            // captions, each only when multilingual is on.
            if (RelateVariables.RegistrationType.Trim() == "Architects") // multilingual
            {
                if (RelateVariables.MultiLingual) RelateFunctions.LebelCaptionChange(this);
            }
            else
            {
                if (RelateVariables.MultiLingual) RelateFunctions.LabelCaptionChangeToOriginal(this);
            }
            {
                // Runs in every mode, so whatever the branches above enabled, the client, job,
                // supplier, contact/prospect and contact combos end read-only and the index radio
                // group and tree end disabled.
                MakeReadOnly(this, false);
                cmb_Client.ReadOnly = true;
                cmb_Job.ReadOnly = true;
                cmb_Supplier.ReadOnly = true;
                cmb_ContactProspect.ReadOnly = true;
                cmb_Contact.ReadOnly = true;

                rdg_Indexon.Enabled = false;
                tvw_Generic.Enabled = false;
            }
        
        }

        #endregion

        #region Private Procedures

        private void frm_CommunicationFaxDlg_Resize(object sender, System.EventArgs e)
		{
            // Reset form
            ResizeForm();
		}

        /// <summary>
        /// Ignored in View mode. "Completed" enables the end fields, fills them with now and labels
        /// them "Completed on". Any other non-empty status clears them and relabels them "Follow-up
        /// Date"; an empty status clears them with the "Completed on" label. Every change sets
        /// boolChanged, which Save &amp; Close checks.
        /// </summary>
        private void cmb_CommStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(strMode != "View")
			{
			    boolChanged = true;
				
				if(cmb_CommStatus.Text == "Completed")
				{
					cmb_EndDate.Enabled = true;
					cmb_EndTime.Enabled = true;

					this.cmb_EndDate.Date = System.DateTime.Today;
					this.cmb_EndTime.Text = RelateFunctions.GetTime(System.DateTime.Now);

					
					RelateFunctions.SetFocus(cmb_EndDate);
                    lbl_TimeComplete.Text = "Completed on";
				}
				else  
				{
					cmb_EndDate.Date = dtNull;
					cmb_EndTime.Text = "";
					cmb_EndDate.Enabled = true;
					cmb_EndTime.Enabled = true;

					if(cmb_CommStatus.Text != "")
					{
                        lbl_TimeComplete.Text = "Follow-up Date";
					}
					else
					{
                        lbl_TimeComplete.Text = "Completed on";
					}
				}
			}
		}

        /// <summary>
        /// Marks the record dirty so Save &amp; Close performs the update.
        /// </summary>
        private void cmb_EndDate_EditValueChanged(object sender, System.EventArgs e)
        {
            boolChanged = true;
        }

        private void cmb_EndTime_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            boolChanged = true;
        }

        #endregion

        #region Save Events

        /// <summary>
        /// Adds a VarChar parameter; null and empty input are both stored as an empty string, never
        /// as NULL.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0)?strValue:"";
			}
		}

		/// <summary>
		/// Null input adds a Char-typed parameter holding NULL; an empty string adds an NText
		/// parameter holding NULL; other text is sent as NText.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = DBNull.Value;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0)?strValue:DBNull.Value;
			}
		}

		/// <summary>
		/// Any date whose year is 1 or less, such as default(DateTime), is sent as NULL instead of
		/// that date.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1)?dtValue:DBNull.Value;
		}

		/// <summary>
		/// Int and float values are sent as given; there is no NULL case.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		private void AddFloatParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}

		/// <summary>
		/// Closes without touching the database when nothing was flagged as changed. Otherwise it
		/// saves status ID, completion flag, follow-up date and end date for intUniqueID; other
		/// field edits are not written here.
		/// </summary>
		private void btn_SaveClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		    if (boolChanged==false)
		    {
                Close();   
		    }
            else
            {
                boolSaveClick = true;
                DateTime datFollowUp = dtNull;
                DateTime datEndDate = dtNull;
                string completed = "";

                // Looks up the status ID by its trimmed description.
                int statusID = RelateFunctions.GetID("CommStatus", "Description", cmb_CommStatus.Text.Trim());

                // Completed: EndDate is the date text joined with the time text by a space and
                // parsed; if that combination does not parse, only the date part of the editor is
                // used. The follow-up date is cleared.
                if (cmb_CommStatus.Text == "Completed")
                {
                    completed = "Yes";
                    datFollowUp = dtNull;
                    try
                    {
                        datEndDate = Convert.ToDateTime(cmb_EndDate.Text + " " + this.cmb_EndTime.Text);
                    }
                    catch
                    {
                        datEndDate = cmb_EndDate.Date;
                    }
                }
                else
                {
                    // Not completed: blank date and blank time give no follow-up; otherwise date
                    // and time are parsed together, falling back to the date part on a parse
                    // error. EndDate is cleared.
                    completed = "No";
                    datEndDate = dtNull;
                    try
                    {
                        if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length == 0)
                        {
                            datFollowUp = dtNull;
                        }
                        else
                        {
                            datFollowUp = Convert.ToDateTime(cmb_EndDate.Text + " " + this.cmb_EndTime.Text);
                        }
                    }
                    catch
                    {
                        datFollowUp = cmb_EndDate.Date;
                    }
                }

                try
                {
                    // Uses its own connection built from the connection string, not the shared
                    // RelateVariables.Conn, and disposes it when the block ends.
                    using (SqlConnection Conn = new SqlConnection(RelateVariables.ConnectionString))
                    {
                    if (Conn.State == ConnectionState.Open) Conn.Close();
                    Conn.Open();

                    string strSQL = "";
                    strSQL = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId where ID =@ID ";

                    using (SqlCommand objCmd = new SqlCommand(strSQL, Conn))
                    {
                    // Date parameters holding a blank date reach the column as NULL through
                    // AddDateParameter.
                    AddIntParameter(objCmd, "@ID", intUniqueID);
                    AddIntParameter(objCmd, "@StatusID", statusID);
                    AddCharParameter(objCmd, "@Completed", completed);
                    AddDateParameter(objCmd, "@FollowupDate", datFollowUp);
                    AddDateParameter(objCmd, "@EndDate", datEndDate);
                    objCmd.ExecuteNonQuery();
                    objCmd.Dispose();
                    }
                    }
                }
                catch (Exception error)
                {
                    // Shows the full exception text; the form still closes afterwards whether or
                    // not the update succeeded.
                    MessageBox.Show(error.ToString());
                }

                this.Close();
            }
        }


        /// <summary>
        /// Extracts all attachments first, then opens the path in the focused item's second column
        /// with the shell's default program. A launch failure is reported with that file name.
        /// </summary>
        private void lvw_Attachments_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GetAttachments();

			string strFilename;
			int intIndex;

			intIndex = lvw_Attachments.FocusedItem.Index;
			strFilename = lvw_Attachments.Items[intIndex].SubItems[1].Text.Trim();
			
			try
			{
				Process.Start(strFilename);
			}
			catch(Exception ex)
			{
				RelateMessage.MsgInformation(ex.Message + ".\nFile Name : " + strFilename);
			}
		}

		/// <summary>
		/// Opens the message file named from the organised store folder for the start date, the
		/// direction, "MSG_" and the record ID; direction "In" and ID 42 give "InMSG_42.rml". It
		/// parses the file as an email message and saves each attachment to the record's temp
		/// directory.
		/// </summary>
		private void GetAttachments()
		{
			string strOrganisedAttachmentStore = "";

			strOrganisedAttachmentStore = GetOrganisedAttachmentStore(objCommData.StartDate,strAttachmentStore);

            string strFilename = strOrganisedAttachmentStore + @"\" + objCommData.Direction + "MSG_" + intUniqueID + ".rml";
			char[] chrInvalidChars;
			int intOrdinal;
			string strNewFilename;

			// An empty attachment store ends the method before any file access.
			if(strAttachmentStore.Length == 0) return;

			strNewFilename = "";

			chrInvalidChars = System.IO.Path.GetInvalidFileNameChars();
			intOrdinal = 0;
		    string strTemp = "";

			// Any failure here, such as a missing message file, is swallowed, so nothing is
			// extracted and no message is shown.
			try
			{
				FileStream objStream;

				objStream = new FileStream(strFilename,System.IO.FileMode.Open,System.IO.FileAccess.Read);
				
				EmailMessage objEmailMessage = new EmailMessage(objStream);

				foreach(Attachment objAttachment in objEmailMessage.Attachments)
				{
					// Each attachment gets its own subfolder numbered 0, 1, 2 and so on, so two
					// attachments with the same name do not collide.
					string strNewFolder = GetTempDirectory(objCommData.ID) + @"\" + intOrdinal.ToString();

					if(!System.IO.Directory.Exists(strNewFolder))
						System.IO.Directory.CreateDirectory(strNewFolder);

					strNewFilename = objAttachment.Filename;

					// Characters not allowed in file names are removed, so "a:b.pdf" becomes
					// "ab.pdf".
					if(strNewFilename != "")
					{
						foreach(char chr in chrInvalidChars)
						{
							strNewFilename = strNewFilename.Replace(chr.ToString(),"");
						}
					}

				    strTemp = GetTempDirectory(objCommData.ID) + @"\" + intOrdinal + @"\" + strNewFilename;
                    objAttachment.Save(strTemp,true);

					intOrdinal++;
				}
			
				objStream.Close();
				objStream.Dispose();
			}
			catch
			{
			}
		}
		#endregion

        #region windows designer Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Releases designer components only on an explicit dispose, then defers to the base
			// form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
    }
}
