/*
 * Prepares an SMS communication dialog when it opens, and rearranges its client, supplier, contact
 * and prospect fields when the user changes what the message is indexed on. The load handler
 * restores settings and fills the lookup lists. It then branches on strMode and strType to preload
 * the client, supplier or job and its mobile number, and finally locks the index fields and folder
 * tree. The index-on handler shows and positions the controls for the chosen entity and reloads
 * its lookup list. When communication folders are on, it also selects a folder node and updates
 * the footer text. Smaller handlers toggle the folder pane and the completion date fields, and
 * three helpers add trimmed or null-mapped parameters to a SQL command.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UserDesigner;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using System.Net.Mail;
using System.Text;

#endregion



namespace NorbeLor
{
    public partial class frm_SMSDlg : NorbeLor.frm_Master
    {
        /// <summary>
        /// Runs once when the form opens, and the order of its blocks matters. Later blocks
        /// overwrite fields set by earlier ones: the Edit load at the end replaces the
        /// type-specific defaults, and the Add block near the end runs for forwarded messages too.
        /// Handlers are attached only after their controls get their first values, so setting those
        /// values does not raise these subscriptions.
        /// </summary>
        private void frm_SMSDlg_Load(object sender, System.EventArgs e)
        {
            // The wait cursor stays until the reset near the end of this method, after all lookups
            // and record loads have finished.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Restores the form's saved size and position before any controls are filled.
            SaveFrmDimensions pDimensions = new SaveFrmDimensions();
            pDimensions.GetParameters(this);
            // The registry value is expected to be "Yes", "No" or empty. Any other value leaves
            // the checkbox in its designer state when departments are in use.
            string strShowAllFolders = GetShowAllFolderStatusInRegistry("Status");
            string strClientType = "";

            if (RelateSettings.UseDepartment == "Yes")
            {
                if (strShowAllFolders == "Yes") chk_ShowAllFolders.CheckState = CheckState.Checked;
                if (strShowAllFolders == "No" || strShowAllFolders == "") chk_ShowAllFolders.CheckState = CheckState.Unchecked;
            }

            // Without departments every folder is shown, so the box is forced on and the user
            // cannot change it.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;
            }
            // Attached after the state is set above, so the initial assignment does not rebuild
            // the folder tree.
            chk_ShowAllFolders.CheckStateChanged += new EventHandler(chk_ShowAllFolders_CheckStateChanged);

            // Next and Previous buttons appear only when the form was opened from the main window
            // for an existing record (Edit or View); in every other case they are hidden and
            // disabled.
            if (this.boolCalledFromMain)
            {
                if (strMode == "Edit" || strMode == "View")
                {
                    this.tbn_Next.Visibility = BarItemVisibility.Always;
                    this.tbn_Next.Enabled = true;
                    this.tbn_Previous.Visibility = BarItemVisibility.Always;
                    this.tbn_Previous.Enabled = true;
                }
                else
                {
                    this.tbn_Next.Visibility = BarItemVisibility.Never;
                    this.tbn_Next.Enabled = false;
                    this.tbn_Previous.Visibility = BarItemVisibility.Never;
                    this.tbn_Previous.Enabled = false;
                }
            }
            else
            {
                this.tbn_Next.Visibility = BarItemVisibility.Never;
                this.tbn_Next.Enabled = false;
                this.tbn_Previous.Visibility = BarItemVisibility.Never;
                this.tbn_Previous.Enabled = false;
            }

            // Lists only rows whose ClientType is 'Client'. The display text adds the code in
            // brackets unless the code is empty; for example, name "North Depot" with code "ND1"
            // shows as "North Depot [ND1]", and with an empty code just "North Depot".
            RelateFunctions.PopulateLookUpCombo(cmb_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And C.ClientType='Client' Order By N.Name, C.Code");
            RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
            RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_Staff);
            RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);
            RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");
            RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");
            RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);
            RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");
            // Stage and weighting choices come from the distinct values already stored on
            // Communication rows, not from a separate lookup table.
            string strSQL = "Select Distinct Stage as Description From Communication Order By Description";
            RelateFunctions.PopulateCombo(cmb_Stage, strSQL);
            strSQL = "Select Distinct Weighting as Description From Communication Order By Description";
            RelateFunctions.PopulateCombo(cmb_Weighting, strSQL);
            strSQL = "Select Distinct CallType as Description From Communication Order By Description";

            // View mode hides both save buttons and loads the stored record, so nothing on the
            // form can be written back.
            if (strMode == "View")
            {
                this.tbn_SaveClose.Enabled = false;
                this.tbn_SaveNew.Enabled = false;
                this.tbn_SaveClose.Visibility = BarItemVisibility.Never;
                this.tbn_SaveNew.Visibility = BarItemVisibility.Never;
                PopulateData(this.intUniqueID);
            }

            // A Staff caller's id is stored in every mode, before the Add defaults below read it.
            if (strType == "Staff") objCommData.StaffID = this.intTypeID;
            if (strMode == "Add")
            {
                if (strType == "Client" && this.intTypeID > 0) objCommData.ClientID = this.intTypeID;
                if (strType == "Supplier" && this.intTypeID > 0) objCommData.SupplierID = this.intTypeID;

                // The job stays locked until a client is known; the client and job blocks further
                // down unlock it.
                RelateFunctions.MakeReadOnly(cmb_Job, true);
                lbl_Job.ReadOnly = true;
                this.cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf("Normal");

                cmb_EndDate.Date = dtNull;
                cmb_EndTime.Text = "";

                // Defaults the staff combo to the staff id passed in, or to the form's StaffId
                // when none was given (zero or less).
                if (objCommData.StaffID>0)
                    cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);
                else
                    cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", this.StaffId);

                // A new message starts as Draft with no end date or time; choosing a status later
                // re-enables these fields.
                cmb_EndDate.Enabled = false;
                cmb_EndTime.Enabled = false;
                objCommData.Status = "Draft";

                // The radio index maps 0 to Client, 1 to Contact, 2 to Prospect and 3 to Supplier,
                // matching the branches in rdg_Indexon_SelectedIndexChanged.
                if (strType== "Supplier")
                {
                    rdg_Indexon.SelectedIndex = 3;
                    strIndexOn = "Supplier";
                    tbn_Communication.Enabled = false;
                }
                else
                {
                    if (this.intTypeID > 0 && strType == "Client")
                    {
                        // The Client row's ClientType decides the index. A type other than the
                        // three listed still goes into strIndexOn but leaves the radio selection
                        // unchanged.
                        strClientType = RelateFunctions.GetString("Client", "ClientType", this.intTypeID);
                        strIndexOn = strClientType;
                        if (strClientType == "Client") rdg_Indexon.SelectedIndex = 0;
                        if (strClientType == "Contact") rdg_Indexon.SelectedIndex = 1;
                        if (strClientType == "Prospect") rdg_Indexon.SelectedIndex = 2;
                        tbn_Communication.Enabled = true;
                    }
                    else
                    {
                        rdg_Indexon.SelectedIndex = 0;
                        strIndexOn = "Client";
                        tbn_Communication.Enabled = false;
                    }
                }

                // Preloads a client and calls the text-changed handler directly, because its
                // subscription is attached only near the end of this method.
                if (this.intCID > 0)
                {
                    cmb_Client.Text = GetClientNameCode(this.intCID).Trim();
                    tvw_Generic.Enabled = true;
                    cmb_Client_TextChanged(this, null);
                }

                // Only new messages get the callback number from the stored settings; edited or
                // viewed ones keep the value PopulateData loads.
                VelroZo.clsSettings pRelateSettings = new VelroZo.clsSettings();
                pRelateSettings.Connection = RelateVariables.Conn;
                pRelateSettings.FetchData();
                txt_CallbackNo.Text = pRelateSettings.SMSCallback.Trim();
            }

            // Forwarding copies the stored message, then clears the recipient and number and
            // switches to Add. The Add defaults above have already been skipped, but the Add block
            // further down still runs.
            if (strMode == "Forward")
            {
                PopulateData(this.intUniqueID);
                txt_To.Text = "";
                txt_CallNo.Text = "";
                strMode = "Add";
            }

            if (strType == "Supplier")
            {
                objCommData.SupplierID = this.intTypeID;
                cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
                RelateFunctions.MakeReadOnly(cmb_Supplier, true);
                rdg_Indexon.Enabled = false;
                lbl_Supplier.ReadOnly = true;
                tvw_Generic.Enabled = true;
                txt_To.Text = objCommData.GetSupplierName();
                // The number comes from the supplier's Mobile1 column, looked up by ID.
                txt_CallNo.Text = RelateFunctions.GetString("Supplier", "Mobile1", objCommData.SupplierID, "ID");
            }

            // strClientType is filled only when strType is Client, so the Contact and Prospect
            // tests are reached only for Client callers.
            if (strType == "Client" || strClientType == "Contact" || strClientType == "Prospect")
            {
                objCommData.ClientID = this.intTypeID;
                RelateFunctions.MakeReadOnly(cmb_Client, true);
                rdg_Indexon.Enabled = false;
                lbl_Client.ReadOnly = true;
                if (strClientType == "Contact" || strClientType == "Prospect")
                {
                    cmb_ContactProspect.Text = objCommData.GetClientNameWithCode();
                    RelateFunctions.MakeReadOnly(cmb_ContactProspect, true);
                }
                if(strType=="Client") cmb_Client.Text = objCommData.GetClientNameWithCode();
                txt_To.Text = objCommData.ClientName;
                txt_CallNo.Text = RelateFunctions.GetString("Client", "Mobile1", objCommData.ClientID, "ID");
                tbn_Communication.Enabled = true;
                // The job list is unlocked and filtered to this client's jobs only when the combo
                // text resolves to a real client. SetSingleJobToDefault receives the mode along
                // with the combo.
                if (IsClient(cmb_Client.Text))
                {
                    RelateFunctions.MakeEnabled(cmb_Job, true);
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                    RelateFunctions.SetSingleJobToDefault(cmb_Job, strMode);
                }
                tvw_Generic.Enabled = true;
            }

            // A Job caller is resolved through the job record to find its client. The shared
            // connection is opened first if it is closed, because FetchData uses it.
            if (strType == "Job")
            {
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed) RelateVariables.Conn.Open();

                VelroZo.Job pJob = new VelroZo.Job();
                pJob.Connection = RelateVariables.Conn;
                pJob.ID = this.intTypeID;
                pJob.FetchData();

                objCommData.ClientID = pJob.ClientID;
                objCommData.JobID = intTypeID;
                RelateFunctions.MakeReadOnly(cmb_Client, true);
                rdg_Indexon.Enabled = false;
                lbl_Client.ReadOnly = true;
                cmb_Client.Text = objCommData.GetClientNameWithCode();
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                RelateFunctions.MakeReadOnly(cmb_Job, true);
                lbl_Job.ReadOnly = true;
                tvw_Generic.Enabled = true;
                txt_To.Text = objCommData.ClientName;
                // Uses the job's own Mobile1 and falls back to the client's Mobile1 when the job's
                // value is blank or only whitespace.
                txt_CallNo.Text = RelateFunctions.GetString("Job", "Mobile1", objCommData.JobID, "ID");
                if (txt_CallNo.Text.Trim().Length < 1)
                    txt_CallNo.Text = RelateFunctions.GetString("Client", "Mobile1", objCommData.ClientID, "ID");

                tbn_Communication.Enabled = true;
            }
            // Edit loads the stored record after the type-specific blocks, so saved values replace
            // the defaults they set.
            if (strMode == "Edit")
                PopulateData(this.intUniqueID);
            RedesignDialog();

            // Applies the values passed in by the caller for new and forwarded messages, after
            // RedesignDialog has laid out the form.
            if (strMode == "Add")
            {
                cmb_CommStatus.Text = "Completed";
                if (strClient != "") cmb_Client.Text = strClient;
                // A preset job needs its client id first. The id is resolved from the client combo
                // text, and the job list is filled only when that name is a client; otherwise the
                // job is cleared and locked.
                if (strJob != "")
                {
                    string strName = cmb_Client.Text.Trim();
                    if (strName.Length > 0)
                        objCommData.ClientID = GetClientID(strName);

                    if (IsClient(strName))
                    {
                        RelateFunctions.MakeEnabled(cmb_Job, true);
                        RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                        cmb_Job.Text = strJob;
                    }
                    else
                    {
                        cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        lbl_Job.ReadOnly = true;
                    }
                }
                if (strContact != "") cmb_Contact.Text = strContact;
                if (strSupplier != "") cmb_Supplier.Text = strSupplier;
            }

            // Client text-change handling is attached only when the registration type is not
            // Architects.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {

            }
            else
                cmb_Client.TextChanged += new EventHandler(cmb_Client_TextChanged);

            ChangeClientJobLocation();

            // Multilingual installs switch label captions to the Architects wording or back to the
            // original wording, depending on the registration type.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                if (RelateVariables.MultiLingual) RelateFunctions.LebelCaptionChange(this);
            }
            else
            {
                if (RelateVariables.MultiLingual) RelateFunctions.LabelCaptionChangeToOriginal(this);
            }

            // boolChanged is cleared only after every programmatic assignment above, so loading
            // the form does not count as a user edit.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            this.boolChanged = false;
            // Whatever the mode, the client, job, supplier and contact selectors, the index radio
            // and the folder tree end up locked after loading.
            MakeReadOnly(this, false);
            cmb_Client.ReadOnly = true;
            cmb_Job.ReadOnly = true;
            cmb_Supplier.ReadOnly = true;
            cmb_ContactProspect.ReadOnly = true;
            cmb_Contact.ReadOnly = true;
            this.rdg_Indexon.Enabled = false;
            this.tvw_Generic.Enabled = false;
        }

        /// <summary>
        /// Looks up the staff member's CallTypeID, then that CommType's Description, and shows it
        /// trimmed. An empty description clears the combo.
        /// </summary>
        private void SetDefaultCallType(int intStfID)
        {
            string strCallType = "";
            string strFilter = "";
            strFilter = "Where ID =" + intStfID.ToString();
            int intCTypeID = RelateFunctions.GetIntFieldValue("Staff", "CallTypeID", strFilter);
            strCallType = RelateFunctions.GetString("CommType", "Description", intCTypeID);
            if (strCallType != "") cmb_CallType.Text = strCallType.ToString().Trim();
            else
                cmb_CallType.Text = "";
        }

        /// <summary>
        /// Rebuilds the folder tree for the current index (Contact and Prospect share the Client
        /// tree) and reselects the folder that PopulateTreeView returns.
        /// </summary>
        private void chk_ShowAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            string strFolder = "";
            if (strIndexOn == "Client" || strIndexOn == "Contact" || strIndexOn == "Prospect") strFolder = PopulateTreeView("Client");
            if (strIndexOn == "Supplier") strFolder = PopulateTreeView(strIndexOn);

            bool BoolFolderChanged;
            TreeNode[] nodes = tvw_Generic.Nodes.Find(strFolder, true);
            // boolFolderChanged is saved and restored around the selection, so selecting the node
            // here leaves the flag as it was before.
            BoolFolderChanged = boolFolderChanged;
            if (nodes.Length > 0) tvw_Generic.SelectedNode = nodes[0];
            boolFolderChanged = BoolFolderChanged;
        }

        /// <summary>
        /// ControlVisible runs first, then each branch makes its own controls visible and positions
        /// them. Labels sit at x=8 and inputs at x=80, on rows at roughly y=95, 117 and 137.
        /// </summary>
        private void rdg_Indexon_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ControlVisible();
            if (rdg_Indexon.SelectedIndex == 0)
            {
                strIndexOn = "Client";
                // With Architects registration the job takes the first row, the client the second
                // and the contact the third. The job list is unfiltered, and the client and index
                // radio are locked.
                if (RelateVariables.RegistrationType.Trim() == "Architects")
                {
                    lbl_Client.Visible = true;
                    cmb_Client.Visible = true;
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(8, 140);
                    cmb_Contact.Location = new System.Drawing.Point(80, 137);
                    cmb_Contact.Text = objCommData.Contact;
                    lbl_Job.Location = new System.Drawing.Point(8, 99);
                    cmb_Job.Location = new System.Drawing.Point(80, 95);
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
                    lbl_Client.Location = new System.Drawing.Point(8, 120);
                    cmb_Client.Location = new System.Drawing.Point(80, 117);
                    lbl_Client.ReadOnly = true;
                    cmb_Client.ReadOnly = true;
                    this.rdg_Indexon.Enabled = false;
                    this.btn_ClientInfo.Visible = false;
                }
                else
                {
                    lbl_Client.Visible = true;
                    cmb_Client.Visible = true;
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(370, 94);
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(8, 140);
                    cmb_Contact.Location = new System.Drawing.Point(80, 137);
                    // The stored contact is copied in only once a client has been chosen.
                    if(cmb_Client.Text.Trim().Length>0) cmb_Contact.Text = objCommData.Contact;
                    lbl_Job.Location = new System.Drawing.Point(8, 120);
                    cmb_Job.Location = new System.Drawing.Point(80, 117);
                }
            }
            // Supplier index: the supplier takes the first row and the contact the second, and the
            // supplier list is reloaded each time this index is picked.
            if (rdg_Indexon.SelectedIndex == 3)
            {
                strIndexOn = "Supplier";
                lbl_Supplier.Visible = true;
                cmb_Supplier.Visible = true;
                lbl_Supplier.Location = new System.Drawing.Point(8, 99);
                cmb_Supplier.Location = new System.Drawing.Point(80, 95);

                btn_ClientInfo.Visible = false;
                lbl_Contact.Visible = true;
                lbl_Contact.Text = "Contact";
                cmb_Contact.Visible = true;
                lbl_Contact.Location = new System.Drawing.Point(8, 120);
                cmb_Contact.Location = new System.Drawing.Point(80, 117);
                if(cmb_Supplier.Text.Trim().Length>0) cmb_Contact.Text = objCommData.Contact;
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
            }
            // Contact index: cmb_ContactProspect lists Contact-type clients, and the ordinary
            // contact field is relabelled Sub-Contact.
            if (rdg_Indexon.SelectedIndex == 1)
            {
                strIndexOn = "Contact";
                lbl_Contacts.Visible = true;
                lbl_Contacts.Text = "Contact";
                cmb_ContactProspect.Visible = true;
                lbl_Contacts.Location = new System.Drawing.Point(8, 99);
                cmb_ContactProspect.Location = new System.Drawing.Point(80, 95);
                btn_ClientInfo.Visible = true;
                btn_ClientInfo.Location = new System.Drawing.Point(370, 94);
                lbl_Contact.Visible = true;
                lbl_Contact.Text = "Sub-Contact";
                cmb_Contact.Visible = true;
                lbl_Contact.Location = new System.Drawing.Point(8, 120);
                cmb_Contact.Location = new System.Drawing.Point(80, 117);
                if (cmb_ContactProspect.Text.Trim().Length>0) cmb_Contact.Text = objCommData.Contact;
                RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Contact' Order By N.Name");
            }
            // Prospect index. When PostProspectWIP is "Yes", a job row is inserted in the second
            // row and pushes the sub-contact down to the third; otherwise the layout matches the
            // Contact index.
            if (rdg_Indexon.SelectedIndex == 2)
            {
                strIndexOn = "Prospect";
                if (RelateSettings.PostProspectWIP == "Yes")
                {
                    lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Prospect";
                    cmb_ContactProspect.Visible = true;
                    lbl_Contacts.Location = new System.Drawing.Point(8, 99);
                    cmb_ContactProspect.Location = new System.Drawing.Point(80, 95);
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(370, 94);
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Job.Location = new System.Drawing.Point(8, 120);
                    cmb_Job.Location = new System.Drawing.Point(80, 117);
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(8, 140);
                    cmb_Contact.Location = new System.Drawing.Point(80, 137);
                    if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }
                if (RelateSettings.PostProspectWIP != "Yes")
                {
                    lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Prospect";
                    cmb_ContactProspect.Visible = true;
                    lbl_Contacts.Location = new System.Drawing.Point(8, 99);
                    cmb_ContactProspect.Location = new System.Drawing.Point(80, 95);
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(370, 94);
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(8, 120);
                    cmb_Contact.Location = new System.Drawing.Point(80, 117);
                    if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }
            }
            // Resized after the layout changes so the form fits the rows that are now visible.
            ResizeForm();
            if (RelateSettings.UseCommFolders == "Yes")
            {
                if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        string strFolder = PopulateTreeView("Client");
                        // "0" from PopulateTreeView falls back to the default client folder id. If
                        // that conversion throws, it stays "0".
                        if (strFolder == "0")
                        {
                            try
                            {
                                strFolder = System.Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strFolder = "0";
                            }
                        }
                        // Find searches node names through the whole tree; when no node matches,
                        // the selection and footer are left untouched.
                        TreeNode[] nodes = tvw_Generic.Nodes.Find(strFolder, true);
                        if (nodes.Length > 0)
                        {
                            tvw_Generic.SelectedNode = nodes[0];
                            // The check that follows decides the footer's final visibility, so
                            // this hide lasts only when that check also hides the footer.
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {

                                this.pnl_FolderFooter.Visible = false;
                            }

                            // A Staff caller with a new message, or with no client or
                            // contact/prospect chosen for the current index, gets no footer,
                            // because nothing has been indexed yet.
                            if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && strIndexOn == "Client" && cmb_Client.Text.Length == 0)
                                || (strType == "Staff" && (strIndexOn == "Prospect" || strIndexOn == "Contact") && cmb_ContactProspect.Text.Length == 0))
                            {
                                this.pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                tvw_Generic.Enabled = true;
                                this.pnl_FolderFooter.Visible = true;
                                // For example, a selected node whose FullPath is Clients\Active
                                // gives "This Communication has been indexed into Clients\Active
                                // folder."
                                lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                }
                if (rdg_Indexon.SelectedIndex == 3)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // Same selection as the client branch, but it uses the supplier tree and
                        // the default supplier folder id.
                        string strFolder = PopulateTreeView("Supplier");
                        if (strFolder == "0")
                        {
                            try
                            {
                                strFolder = System.Convert.ToString(RelateVariables.DefSupplierFolderID);
                            }
                            catch
                            {
                                strFolder = "0";
                            }
                        }
                        TreeNode[] nodes = tvw_Generic.Nodes.Find(strFolder, true);
                        if (nodes.Length > 0)
                        {
                            tvw_Generic.SelectedNode = nodes[0];
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                this.pnl_FolderFooter.Visible = false;
                            }
                            // For a Staff caller with a new message or no supplier chosen, the
                            // tree is also disabled, not just the footer.
                            if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && cmb_Supplier.Text.Length == 0))
                            {
                                tvw_Generic.Enabled = false;
                                this.pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                tvw_Generic.Enabled = true;
                                this.pnl_FolderFooter.Visible = true;
                                lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignored in View mode; otherwise any status change marks the form as changed. "Completed"
        /// stamps today's date and the current time. Any other status clears them and relabels the
        /// date as a follow-up, except an empty status, which keeps the "Completed on" label.
        /// </summary>
        private void cmb_CommStatus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (strMode != "View")
            {
                this.boolChanged = true;
                if (cmb_CommStatus.Text == "Completed")
                {
                    cmb_EndDate.Enabled = true;
                    cmb_EndTime.Enabled = true;
                    cmb_EndDate.Date = DateTime.Today;
                    cmb_EndTime.Text = RelateFunctions.GetTime(DateTime.Now);
                    RelateFunctions.SetFocus(cmb_EndDate);
                    lbl_TimeComplete.Text = "Completed on";
                }
                else
                {
                    cmb_EndDate.Date = dtNull;
                    cmb_EndTime.Text = "";
                    cmb_EndDate.Enabled = true;
                    cmb_EndTime.Enabled = true;
                    if (cmb_CommStatus.Text != "")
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
        /// The tooltip text serves as the show/hide state. A remembered splitter position of 25 or
        /// less, such as the 10 set when collapsing, is replaced by 120 on reopening.
        /// </summary>
        private void btn_ShowHide_Click(object sender, System.EventArgs e)
        {
            if (btn_ShowHide.ToolTip == "Show Folders")
            {
                this.splitContainer1.Panel1Collapsed = false;
                if (intLastSplitPosition <= 25) intLastSplitPosition = 120;
                splitContainer1.SplitterDistance = intLastSplitPosition;
                btn_ShowHide.ToolTip = "Hide Folders";
            }
            else
            {
                // The current width is saved before collapsing so that showing the folders again
                // restores it.
                intLastSplitPosition = splitContainer1.SplitterDistance;
                this.splitContainer1.Panel1Collapsed = true;
                splitContainer1.SplitterDistance = 10;
                btn_ShowHide.ToolTip = "Show Folders";
                ResizeForm();
            }
        }

        /// <summary>
        /// Always adds a VarChar parameter and never sends DBNull. Null becomes an empty string,
        /// and other values are trimmed, so "  abc " is sent as "abc" and "   " as "".
        /// </summary>
        private void AddCharParameter(System.Data.SqlClient.SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
            }
            else
            {
                strValue = strValue.Trim();
                objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
            }
        }

        /// <summary>
        /// Null or whitespace-only text is sent as DBNull; other text is trimmed and sent as NText.
        /// The null case declares the parameter as Char, while the other case declares NText.
        /// </summary>
        private void AddNTextParameter(System.Data.SqlClient.SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
            }
            else
            {
                strValue = strValue.Trim();
                objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.NText));
                objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : Convert.DBNull;
            }
        }

        /// <summary>
        /// Any date in year 1, including DateTime.MinValue, is sent as DBNull. Every later date is
        /// sent unchanged.
        /// </summary>
        private void AddDateParameter(System.Data.SqlClient.SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.DateTime));
            objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : Convert.DBNull;
        }

    }
}
