/*
 * Fills the phone communication dialog when it opens and copies a loaded communication record
 * (objCommData) into its controls. The Load handler reads the stored folder-display status and
 * fills the lookup lists. It then branches on strMode ("Add", "Edit" or "View") and on strType,
 * with intTypeID and intCID holding the record IDs, to preset and lock the client, supplier, job
 * and index-on choices. SetValueToControls picks the client, contact, prospect or supplier panel
 * from objCommData and selects a node in the folder tree. Both methods share strIndexOn,
 * boolReturnPhoneCall, boolHasJob and the change flags, and clear boolChanged after their own
 * assignments. The expand-all handler only changes how the folder tree is displayed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

namespace NorbeLor
{
    public partial class frmCommunicationPhoneDlg : frm_Master
    {
        //Form Level Helper Functions

        private void SetValueToControls()
        {
            // Any exception here is shown with its full text in a message box, and the controls
            // keep whatever values were set before the failure. The change flags at the end are
            // then not cleared.
            try
            {
                // A stored direction that is not one of the combo items gives IndexOf -1, so no
                // item is selected and the In test below fails.
                cmb_Direction.SelectedIndex = cmb_Direction.Items.IndexOf(objCommData.Direction);

                // An incoming call shows the sender. Any direction text other than exactly "In"
                // shows the recipient address instead.
                if (cmb_Direction.Text == "In")
                    cmb_FromTo.Text = objCommData.FromAddress;
                else
                    cmb_FromTo.Text = objCommData.ToAddress;

                cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);

                // An assignee ID of zero or less means nobody is assigned, and the combo text is
                // cleared.
                if (objCommData.AssignToID > 0)
                    cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.AssignToID);
                else
                    cmb_AssnToStaff.Text = "";

                cmb_TakenBy.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.TakenByStaffID);
                // Priority is trimmed before the item lookup, so a stored value padded with spaces
                // still matches its item. A value not in the list leaves nothing selected.
                cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf(objCommData.Priority.Trim());

                // Here a campaign ID of 0 counts as set and only a negative ID clears the text.
                // The other IDs in this method are tested with > 0.
                if (objCommData.CampaignID > -1)
                {
                    cmb_Campaign.Text = objCommData.CampaignName;
                }
                else
                    cmb_Campaign.Text = "";

                txt_CampaignValue.dblValue = objCommData.CampaignValue;
                cmb_Stage.Text = objCommData.Stage;
                cmb_Weighting.Text = objCommData.Weighting;
                RefreshServiceList(objCommData.Interest);
                cmb_CommStatus.Text = objCommData.CommStatus;

                // End date and time become editable only once a status is present. This test uses
                // the stored status, before the return-call reset further down clears the status
                // text.
                if (cmb_CommStatus.Text == "")
                {
                    cmb_EndDate.Enabled = false;
                    cmb_EndTime.Enabled = false;
                }
                else
                {
                    cmb_EndDate.Enabled = true;
                    cmb_EndTime.Enabled = true;
                }

                // A completed record shows its actual end date, and an open one shows its
                // follow-up date in the same control. The time shown is EndTime in both cases.
                if (objCommData.Completed == "Yes")
                {
                    cmb_EndDate.Date = objCommData.EndDate;
                    cmb_EndTime.Text = objCommData.EndTime.ToString();
                }
                else
                {
                    cmb_EndDate.Date = objCommData.FollowupDate;
                    cmb_EndTime.Text = objCommData.EndTime.ToString();
                }


                /* If History, mark Assn To Staff - Send History */
                if (objCommData.StaffID == StaffId)
                    chk_SendHistory.Checked = objCommData.CheckStatus("History", objCommData.ID);
                else
                    chk_SendHistory.Checked = objCommData.CheckStatus("AssignToHistory", objCommData.ID);

                // Any exception from the HTML editor while it takes the body is swallowed, so the
                // remaining fields still load.
                try
                {
                    winHtml_Body.DocumentHTML = objCommData.Body;
                }
                catch
                {
                }


                // A return call starts at today's date and the current time rather than at the
                // stored start. Subject, contact and call type are still copied from the original
                // record.
                if (boolReturnPhoneCall)
                {
                    cmb_StartDate.Date = DateTime.Today;
                    cmb_StartTime.Text = DateTime.Now.ToShortTimeString();
                }
                else
                {
                    cmb_StartDate.Date = objCommData.StartDate;
                    cmb_StartTime.Text = objCommData.StartTime.ToString();
                }
                txt_Subject.Text = objCommData.Subject;
                cmb_Contact.Text = objCommData.Contact;
                cmb_CallType.Text = objCommData.CallType;

                // A return call starts with an empty status whatever the original status was.
                if (boolReturnPhoneCall)
                    cmb_CommStatus.Text = "";
                else
                    cmb_CommStatus.Text = objCommData.CommStatus;
                    
                //***********************************************************************
                // Client/Contact/Prospect/Supplier
                //***********************************************************************
                if (objCommData.ClientID > 0)
                {
                    // The trimmed ClientType of the linked client row becomes strIndexOn when it
                    // is not empty. For example, a client whose type is "Prospect" leads to radio
                    // index 2 below. An empty type leaves strIndexOn as it was.
                    string strClientContact = RelateFunctions.GetString("Client", "ClientType", objCommData.ClientID).Trim();
                    if (strClientContact != "")
                    {
                        strIndexOn = strClientContact;
                    }
                }
                else if (objCommData.SupplierID > 0)
                {
                    strIndexOn = "Supplier";
                }

                // Only when nothing above or earlier set strIndexOn does the dialog fall back to
                // Client.
                if (strIndexOn == "")
                    strIndexOn = "Client";

                // Radio order is Client 0, Contact 1, Prospect 2, Supplier 3. Any other strIndexOn
                // text leaves the radio selection untouched here and matches none of the panels
                // below.
                if (strIndexOn == "Client")
                    rdg_Indexon.SelectedIndex = 0;
                else if (strIndexOn == "Contact")
                    rdg_Indexon.SelectedIndex = 1;
                else if (strIndexOn == "Prospect")
                    rdg_Indexon.SelectedIndex = 2;
                else if (strIndexOn == "Supplier")
                    rdg_Indexon.SelectedIndex = 3;


                //***********************************************************************
                // Client
                //***********************************************************************
                if (strIndexOn == "Client")
                {
                    // Only a positive ClientID fills the client panel. Otherwise the client and
                    // job are cleared, the job combo is made read-only, and the communication and
                    // fees buttons are disabled.
                    if (objCommData.ClientID > 0)
                    {
                        cmb_Client.Text = objCommData.GetClientNameWithCode();

                        // Jobs are offered only when IsClient accepts the displayed client text.
                        // The list is limited to jobs with this ClientID, and the fill's return
                        // value is kept in boolHasJob.
                        if (IsClient(cmb_Client.Text))
                        {
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID + " ");

                            // A stored JobID of zero or less leaves the job blank, even if the
                            // client has jobs in the list.
                            if (objCommData.JobID > 0)
                                cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                            else
                                cmb_Job.Text = "";
                        }
                        else
                        {
                            cmb_Job.Text = "";
                            RelateFunctions.MakeReadOnly(cmb_Job, true);
                            lbl_Job.ReadOnly = true;
                        }

                        tbn_Communication.Enabled = true;
                        tbn_FeesLadger.Enabled = true;

                        // The folder tree is used only when the UseCommFolders setting is exactly
                        // "Yes".
                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            VelroZo.FolderInfo objFolder = new VelroZo.FolderInfo();
                            objFolder.ConnStr = RelateVariables.ConnectionString;
                            dtClientStructure = new System.Data.DataTable();

                            // PopulateTreeView returns a key string. TreeNodeCollection.Find with
                            // searchAllChildren true matches it against node Name at every depth,
                            // and the first match is selected and the tree enabled.
                            string strFolderNameFS = PopulateTreeView("Client");
                            TreeNode[] foundNode = tvw_Generic.Nodes.Find(strFolderNameFS, true);

                            if (foundNode.Length > 0)
                            {
                                tvw_Generic.Enabled = true;
                                tvw_Generic.SelectedNode = foundNode[0];
                            }
                            else
                            {
                                // With no match, the configured default client folder ID becomes
                                // the search key. If the conversion throws, "0" is used instead.
                                string strDefFolder = "";
                                try
                                {
                                    strDefFolder = Convert.ToString(RelateVariables.DefClientFolderID);
                                }
                                catch
                                {
                                    strDefFolder = "0";
                                }

                                foundNode = tvw_Generic.Nodes.Find(strDefFolder, true);
                                // If the default folder id is not a key in the tree, it is treated
                                // like "0" so the tree is disabled and the footer hidden.
                                if (foundNode.Length > 0)
                                    tvw_Generic.SelectedNode = foundNode[0];
                                else
                                    strDefFolder = "0";

                                // A key of "0" disables the tree and hides the footer. Any other
                                // default shows the selected node's full path, so a node "Letters"
                                // under "Clients" reads "This Communication has been indexed into
                                // Clients\Letters folder."
                                if (strDefFolder == "0")
                                {
                                    tvw_Generic.Enabled = false;
                                    pnl_FolderFooter.Visible = false;
                                }
                                else
                                {
                                    tvw_Generic.Enabled = true;
                                    pnl_FolderFooter.Visible = true;
                                    lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                }
                            }
                        }

                        // A non-empty stored contact is written to the contact combo again after
                        // the panel is filled. An empty one leaves the combo as it is.
                        if (objCommData.Contact.Length > 0)
                            cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                    {
                        cmb_Client.Text = "";
                        cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        lbl_Job.ReadOnly = true;
                        tbn_Communication.Enabled = false;
                        tbn_FeesLadger.Enabled = false;
                    }
                }
                //***********************************************************************
                // Supplier
                //***********************************************************************
                else if (strIndexOn == "Supplier")
                {
                    if (objCommData.SupplierID > 0)
                    {
                        // The supplier panel mirrors the client panel, but uses the supplier tree
                        // and the default supplier folder as its fallback.
                        cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();

                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            string strFolderNameFS = PopulateTreeView("Supplier");
                            TreeNode[] foundNode = tvw_Generic.Nodes.Find(strFolderNameFS, true);

                            if (foundNode.Length > 0)
                            {
                                tvw_Generic.Enabled = true;
                                tvw_Generic.SelectedNode = foundNode[0];
                            }
                            else
                            {
                                string strDefFolder = "";
                                try
                                {
                                    strDefFolder = Convert.ToString(RelateVariables.DefSupplierFolderID);
                                }
                                catch
                                {
                                    strDefFolder = "0";
                                }

                                // The default supplier folder ID is looked up as a node key, and
                                // the first match becomes the selected node.
                                foundNode = tvw_Generic.Nodes.Find(strDefFolder, true);
                                tvw_Generic.SelectedNode = foundNode[0];

                                if (strDefFolder == "0")
                                {
                                    tvw_Generic.Enabled = false;
                                    pnl_FolderFooter.Visible = false;
                                }
                                else
                                {
                                    tvw_Generic.Enabled = true;
                                    pnl_FolderFooter.Visible = true;
                                    lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                }
                            }
                        }

                        if (objCommData.Contact.Length > 0)
                            cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                        cmb_Supplier.Text = "";

                    // The communication and fees buttons are disabled for suppliers whether or not
                    // a supplier is set.
                    tbn_Communication.Enabled = false;
                    tbn_FeesLadger.Enabled = false;
                }
                //***********************************************************************
                // Contact /Prospect
                //***********************************************************************
                else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
                {
                    if (objCommData.ClientID > 0)
                    {
                        // Contacts and prospects are both rows in the Client table. Their name is
                        // fetched with an empty code column and shown in the contact/prospect
                        // combo.
                        cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", objCommData.ClientID);

                        // When the PostProspectWIP setting is "Yes", a prospect's text is passed
                        // through GetDescFromCodeDescCombo. Its jobs are then loaded and chosen
                        // exactly as for a client.
                        if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
                        {
                            cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text);

                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID + " ");

                            if (objCommData.JobID > 0)
                                cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                            else
                                cmb_Job.Text = "";
                        }

                        tbn_Communication.Enabled = true;
                        tbn_FeesLadger.Enabled = true;
                        // Contacts and prospects use the client folder tree, with the default
                        // client folder as the fallback key.
                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            VelroZo.FolderInfo objFolder = new VelroZo.FolderInfo();
                            objFolder.ConnStr = RelateVariables.ConnectionString;
                            dtClientStructure = new System.Data.DataTable();

                            string strFolderNameFS = PopulateTreeView("Client");
                            TreeNode[] foundNode = tvw_Generic.Nodes.Find(strFolderNameFS, true);

                            if (foundNode.Length > 0)
                            {
                                tvw_Generic.Enabled = true;
                                tvw_Generic.SelectedNode = foundNode[0];
                            }
                            else
                            {
                                string strDefFolder = "";
                                try
                                {
                                    strDefFolder = Convert.ToString(RelateVariables.DefClientFolderID);
                                }
                                catch
                                {
                                    strDefFolder = "0";
                                }

                                // As in the supplier branch, the default client folder ID is
                                // searched as a node key and its first match is selected.
                                foundNode = tvw_Generic.Nodes.Find(strDefFolder, true);
                                tvw_Generic.SelectedNode = foundNode[0];

                                if (strDefFolder == "0")
                                {
                                    tvw_Generic.Enabled = false;
                                    pnl_FolderFooter.Visible = false;
                                }
                                else
                                {
                                    tvw_Generic.Enabled = true;
                                    pnl_FolderFooter.Visible = true;
                                    lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                }
                            }
                        }

                        if (objCommData.Contact.Length > 0)
                            cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                    {
                        cmb_ContactProspect.Text = "";
                        tbn_Communication.Enabled = false;
                        tbn_FeesLadger.Enabled = false;
                    }
                }
                // Both change flags are cleared last, so the values copied in above start out as
                // unchanged. An exception earlier in the method skips this step.
                boolChanged = false;
                boolFolderChanged = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// The current selection is saved before expanding or collapsing, because the whole tree
        /// changes. BeginUpdate and EndUpdate suspend redrawing around the change.
        /// </summary>
        private void chk_ExpandAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            TreeNode tn = tvw_Generic.SelectedNode;

            if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.ExpandAll();
                // After expanding everything, the old node is selected again and scrolled into
                // view. The null check covers a tree with no selection.
                if (tn != null)
                {
                    tvw_Generic.SelectedNode = tn;
                    tvw_Generic.SelectedNode.EnsureVisible();
                }
                tvw_Generic.EndUpdate();
            }
            else
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.CollapseAll();
                // After collapsing everything, the previously selected node is selected again and
                // only that node is expanded.
                if (tn != null)
                {
                    tvw_Generic.SelectedNode = tn;
                    tvw_Generic.SelectedNode.Expand();
                }
                tvw_Generic.EndUpdate();
            }
        }

        private void frmCommunicationPhoneDlg_Load(object sender, EventArgs e)
        {
            // The wait cursor is set back to the default in the finally block below.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            SaveFrmDimensions objSize = new SaveFrmDimensions();
            objSize.GetParameters(this);

            string strClieIndexOn = "";
            // The stored status is applied before the CheckStateChanged handler is attached below.
            // Setting CheckState in these branches therefore does not run
            // chk_ShowAllFolders_CheckStateChanged.
            string strStatus = GetShowAllFolderStatusInRegistry("Status");

            if (RelateSettings.UseDepartment == "Yes") 
            {

                // With departments in use, "Yes" checks the box and "No" or an empty value
                // unchecks it. Any other stored text leaves the box's existing state.
                if (strStatus == "Yes")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Checked;
                }

                if (strStatus == "No" || strStatus == "")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Unchecked;
                }
                
            }

            // Without departments all folders are shown, and the user cannot change this.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;
            }

            chk_ShowAllFolders.CheckStateChanged += new EventHandler(this.chk_ShowAllFolders_CheckStateChanged);

            // LockWindow is paired with UnLockWindow in the finally block, which runs after the
            // try body whether or not it throws.
            RelateFunctions.LockWindow(this.Handle);
            ChangeDirection();
            try
            {
                TopMost = true;

                // Next and Previous appear only when the dialog is opened from the main screen on
                // an existing record (Edit or View). Add mode or any other caller hides and
                // disables both.
                if (boolCalledFromMain)
                {
                    if (strMode == "Edit" || strMode == "View")
                    {
                        tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        tbn_Next.Enabled = true;
                        tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        tbn_Previous.Enabled = true;
                    }
                    else
                    {
                        tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                        tbn_Next.Enabled = false;
                        tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                        tbn_Previous.Enabled = false;
                    }
                }
                else
                {
                    tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    tbn_Next.Enabled = false;
                    tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    tbn_Previous.Enabled = false;
                }

                // The taken-by label and combo are hidden here, although the combo is still filled
                // below and SetValueToControls still writes to it.
                lbl_TakenBy.Visible = false;
                cmb_TakenBy.Visible = false;

                // The client list holds only rows whose ClientType is 'Client'. Display text is
                // the name followed by the code in brackets: name Smith with code S01 shows "Smith
                // [S01]", and an empty code shows just "Smith".
                RelateFunctions.PopulateLookUpCombo(cmb_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And C.ClientType='Client' Order By N.Name, C.Code");
                // Suppliers use the same display rule, with no type filter.
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
                RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_Staff);
                RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);
                RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_TakenBy);
                RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");
                RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");
                RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);
                RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");

                // Stage and weighting choices are the distinct values already stored on
                // Communication rows, sorted. A value typed on an earlier record therefore becomes
                // a choice here.
                string sSQLCmdString = "Select Distinct Stage as Description From Communication Order By Description";
                RelateFunctions.PopulateCombo(cmb_Stage, sSQLCmdString);

                sSQLCmdString = "Select Distinct Weighting as Description From Communication Order By Description";
                RelateFunctions.PopulateCombo(cmb_Weighting, sSQLCmdString);

                // Edit and View both load the record with intUniqueID. View also hides and
                // disables both save buttons, so the loaded record cannot be saved from this
                // dialog.
                if (strMode == "Edit")
                {
                    PopulateData(intUniqueID);
                }

                if (strMode == "View")
                {
                    tbn_SaveClose.Enabled = false;
                    tbn_SaveNew.Enabled = false;
                    tbn_SaveClose.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    tbn_SaveNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    PopulateData(intUniqueID);
                }

                // Opened from a staff record, that staff ID is written into objCommData in every
                // mode. This happens after any record load above, so it replaces the loaded
                // StaffID.
                if (strType == "Staff")
                    objCommData.StaffID = intTypeID;

                if (strMode == "Add")
                {
                    // In Add mode a client or supplier caller presets the matching ID, but only
                    // when intTypeID is positive.
                    if (strType == "Client" && intTypeID > 0)
                        objCommData.ClientID = intTypeID;

                    if (strType == "Supplier" && intTypeID > 0)
                        objCommData.SupplierID = intTypeID;

                    // The job stays read-only until a client is known, and may be enabled again
                    // further down.
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    lbl_Job.ReadOnly = true;

                    // A new call starts now with Normal priority. End date and time stay disabled
                    // because no status is set yet.
                    cmb_StartDate.Date = DateTime.Today;
                    cmb_StartTime.Text = RelateFunctions.GetTime(DateTime.Now);
                    cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf("Normal");

                    cmb_EndDate.Enabled = false;
                    cmb_EndTime.Enabled = false;

                    // With no preset staff, the current user's StaffId fills the staff combo.
                    if (objCommData.StaffID > 0)
                        cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);
                    else
                        cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", StaffId);

                    //******************************************************
                    // Client/Contact/Prospect/Supplier
                    //******************************************************
                    if (strClType.Length == 0)
                    {
                        // With no client type from the caller, the index-on choice follows
                        // strType. Supplier gives index 3, a client caller uses the stored
                        // ClientType of intTypeID, and anything else falls back to Client.
                        if (strType == "Supplier")
                        {
                            rdg_Indexon.SelectedIndex = 3;
                            strIndexOn = "Supplier";
                        }
                        else
                        {
                            if (intTypeID > 0 && strType == "Client")
                            {
                                // strClieIndexOn is set only here, so the Contact and Prospect
                                // tests further down can match only when strType is Client. A
                                // ClientType other than the three known ones keeps its text in
                                // strIndexOn but selects no radio index.
                                strClieIndexOn = RelateFunctions.GetString("Client", "ClientType", intTypeID);
                                strIndexOn = strClieIndexOn;

                                if (strClieIndexOn == "Client")
                                    rdg_Indexon.SelectedIndex = 0;

                                if (strClieIndexOn == "Contact")
                                    rdg_Indexon.SelectedIndex = 1;

                                if (strClieIndexOn == "Prospect")
                                    rdg_Indexon.SelectedIndex = 2;
                            }
                            else
                            {
                                rdg_Indexon.SelectedIndex = 0;
                                strIndexOn = "Client";
                            }
                        }
                    }

                    //******************************************************
                    // Client
                    //******************************************************
                    if (objCommData.ClientID > 0)
                    {
                        // Outside the Architects registration type, the TextChanged handler is
                        // attached before the client text is set. Setting cmb_Client.Text on the
                        // next line therefore runs cmb_Client_TextChanged.
                        if (RelateVariables.RegistrationType.Trim() == "Architects")
                        {
                        }
                        else
                            cmb_Client.TextChanged += new System.EventHandler(this.cmb_Client_TextChanged);

                        cmb_Client.Text = objCommData.GetClientNameWithCode();
                        cmb_FromTo.Text = objCommData.ClientName;

                        tbn_Communication.Enabled = true;

                        // The fees button and the job list are enabled only when IsClient accepts
                        // the client text. The communication button is enabled either way.
                        if (IsClient(cmb_Client.Text))
                        {
                            tbn_FeesLadger.Enabled = true;
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID + " ");

                            // When cmb_Job.Properties.LinkCount is 1, the first job item is
                            // chosen.
                            if (cmb_Job.Properties.LinkCount == 1)
                                cmb_Job.ItemIndex = 0;
                        }
                    }
                    //******************************************************
                    // Supplier
                    //******************************************************
                    else if (objCommData.SupplierID > 0)
                    {
                        // For a supplier, the From/To text is the supplier's Name column.
                        cmb_FromTo.Text = RelateFunctions.GetString("Supplier", "Name", objCommData.SupplierID);

                        cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();

                        tbn_Communication.Enabled = false;
                        tbn_FeesLadger.Enabled = false;
                    }
                    else
                    {
                        tbn_Communication.Enabled = false;
                        tbn_FeesLadger.Enabled = false;
                    }

                    //******************************************************
                    // Contact/Prospect
                    //******************************************************
                    if (intCID > 0)
                    {
                        // A contact ID with no client type is handled as a client. Its name and
                        // code go into cmb_Client, and outside Architects the TextChanged handler
                        // is called directly with null event arguments.
                        if (strClType.Length == 0)
                        {
                            cmb_Client.Text = GetClientNameCode(intCID).Trim();

                            if (RelateVariables.RegistrationType.Trim() == "Architects")
                            {
                            }
                            else
                                cmb_Client_TextChanged(this, null);
                        }
                        else
                        {
                            // With a client type, the name goes to the client or the
                            // contact/prospect combo according to strIndexOn, and the contact
                            // combo gets strContactName.
                            if (strIndexOn == "Client")
                                cmb_Client.Text = GetClientNameCode(intCID).Trim();

                            if (strIndexOn == "Contact" || strIndexOn == "Prospect")
                                cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", intCID);

                            // As in SetValueToControls, a prospect with PostProspectWIP "Yes" is
                            // reduced through GetDescFromCodeDescCombo and its job combo is
                            // enabled.
                            if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
                            {
                                cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text);

                                RelateFunctions.MakeEnabled(cmb_Job, true);
                            }

                            cmb_Contact.Text = strContactName;
                        }
                    }
                }

                // Opened from a supplier, in any mode, the supplier is fixed to intTypeID. The
                // supplier combo and label are locked, the index-on group is disabled and the tree
                // is enabled.
                if (strType == "Supplier")
                {
                    objCommData.SupplierID = intTypeID;

                    cmb_FromTo.Text = RelateFunctions.GetString("Supplier", "Name", objCommData.SupplierID);

                    cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();

                    RelateFunctions.MakeReadOnly(cmb_Supplier, true);
                    rdg_Indexon.Enabled = false;
                    tvw_Generic.Enabled = true;
                    lbl_Supplier.ReadOnly = true;
                    tvw_Generic.Enabled = true;
                }

     
                // Opened from a client, the client is fixed to intTypeID. Its combo and label are
                // locked and the index-on group is disabled.
                if (strType == "Client" || strClieIndexOn == "Contact" || strClieIndexOn == "Prospect")
                {
                    objCommData.ClientID = intTypeID;

                    RelateFunctions.MakeReadOnly(cmb_Client, true);
                    rdg_Indexon.Enabled = false;
                    lbl_Client.ReadOnly = true;

                    // A contact or prospect client is shown with name and code in its own combo,
                    // and that combo is locked as well.
                    if (strClieIndexOn == "Contact" || strClieIndexOn == "Prospect")
                    {
                        cmb_ContactProspect.Text = objCommData.GetClientNameWithCode();
                        RelateFunctions.MakeReadOnly(cmb_ContactProspect, true);
                    }

                    if (strType == "Client")
                        cmb_Client.Text = objCommData.GetClientNameWithCode();

                    tvw_Generic.Enabled = true;

                    // In Add mode the From/To text becomes the client name. In other modes it is
                    // left as it is.
                    if (strMode != "Add")
                    {
                        if (cmb_FromTo.Text == objCommData.ClientName)
                            cmb_FromTo.Text = objCommData.ClientName;
                    }
                    else
                        cmb_FromTo.Text = objCommData.ClientName;

                    tbn_Communication.Enabled = true;

                    // Only when IsClient accepts the text are fees enabled and jobs loaded.
                    // SetSingleJobToDefault is then given the job combo and the current mode.
                    if (IsClient(cmb_Client.Text))
                    {
                        tbn_FeesLadger.Enabled = true;
                        RelateFunctions.MakeEnabled(cmb_Job, true);
                        boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID + " ");
                        RelateFunctions.SetSingleJobToDefault(cmb_Job, strMode);
                    }
                }

                if (strType == "Job")
                {
                    // The shared connection is opened if it is closed, and it stays open after the
                    // job fetch.
                    if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                        RelateVariables.Conn.Open();

                    // Opened from a job, the job row is fetched to find its client. Client and job
                    // are then both fixed, and the index-on group is disabled.
                    VelroZo.Job objJob = new VelroZo.Job();
                    objJob.Connection = RelateVariables.Conn;
                    objJob.ID = intTypeID;
                    objJob.FetchData();
                    objCommData.ClientID = objJob.ClientID;
                    objCommData.JobID = intTypeID;
                    RelateFunctions.MakeReadOnly(cmb_Client, true);
                    rdg_Indexon.Enabled = false;
                    lbl_Client.ReadOnly = true;
                    cmb_Client.Text = objCommData.GetClientNameWithCode();

                    if (strMode != "Add")
                    {
                        if (cmb_FromTo.Text == objCommData.ClientName)
                            cmb_FromTo.Text = objCommData.ClientName;
                    }
                    else
                        cmb_FromTo.Text = objCommData.ClientName;

                    tbn_Communication.Enabled = true;

                    if (IsClient(cmb_Client.Text))
                    {
                        tbn_FeesLadger.Enabled = true;
                    }
                    // The job list is filled for the job's client whether or not IsClient passed.
                    // The job text is set from JobID before the combo and label are locked.
                    boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID + " ");
                    cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);

                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    lbl_Job.ReadOnly = true;
                }

                // An Add that has a client by this point attaches no handler here. Every other
                // case attaches it after all the programmatic text changes above, so those changes
                // do not run it.
                if (strMode == "Add" && objCommData.ClientID > 0)
                {
                }
                else
                    cmb_Client.TextChanged += new System.EventHandler(this.cmb_Client_TextChanged);

                if (strMode == "Add")
                {
                    try
                    {
                        // A new record starts with an empty HTML document, and errors from the
                        // editor are ignored.
                        winHtml_Body.DocumentHTML = "<HTML></HTML>";
                    }
                    catch
                    {
                    }
                }

                // After a return call is loaded from an existing record, the dialog carries on in
                // Add mode. The flag is cleared so later calls of SetValueToControls copy the
                // stored start and status.
                if (boolReturnPhoneCall)
                {
                    strMode = "Add";
                    boolReturnPhoneCall = false;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                // boolChanged is cleared here even when loading threw, after the message box.
                boolChanged = false;

                // strCmbText holds the trimmed staff text as it stands at the end of loading.
                strCmbText = cmb_Staff.Text.Trim();

                this.Refresh();
                RelateFunctions.UnLockWindow();
                txtUnits.ReadOnly = true;
            }

            // This code runs after the finally block, so it also runs when an exception in the try
            // body was caught and shown.
            ChangeClientJobLocation();
            // Multilingual captions are switched one way for the Architects registration type and
            // restored to the originals for any other type.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                if (RelateVariables.MultiLingual)
                    RelateFunctions.LebelCaptionChange(this);
            }
            else
            {
                if (RelateVariables.MultiLingual)
                    RelateFunctions.LabelCaptionChangeToOriginal(this);
            }

            // Whatever the branches above chose, loading ends with MakeReadOnly(this, false) on
            // the form. After that the client, job, supplier, contact/prospect and contact combos
            // are set read-only and the index-on group and folder tree are disabled.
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
}
