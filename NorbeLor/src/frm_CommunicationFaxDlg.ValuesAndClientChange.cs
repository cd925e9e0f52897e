/*
 * Loads a fax communication record held in objCommData into the dialog's controls, and keeps the
 * client, job, supplier and folder controls in step when the client text changes.
 * SetValueToControls runs in one of two modes: for a mail merge it shows fixed client or job text
 * and locks those controls. Otherwise it works out strIndexOn, fills the matching party combo and
 * job list, selects a folder in tvw_Generic and rebuilds the attachment list from the stored
 * message file. cmb_Client_TextChanged and chk_ShowAllFolders_CheckStateChanged reuse the same
 * PopulateTreeView and node-lookup steps. Form fields such as strIndexOn, strMailMargeType and
 * boolFolderChanged are shared between these handlers.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using Quiksoft.EasyMail.Parse;


using DevExpress.XtraBars;

namespace NorbeLor
{
    public partial class frm_CommunicationFaxDlg : frm_Master
    {
        #region Constructors

        #endregion
        #region Windows Form Designer Controls Event Handler
        #region Set Values To Controls
        /// <summary>
        /// Copies every field of objCommData onto the form, then, outside mail-merge mode, picks
        /// what the communication is indexed on, selects its folder and lists its attachments. It
        /// reads strMailMargeType, strType and intTypeID and writes strIndexOn and
        /// boolFolderChanged, so those fields must be set before it is called.
        /// </summary>
        private void SetValueToControls()
        {
            strDirection = objCommData.Direction;
            // Kept for the attachment loop further down, where each of these characters is
            // stripped from a saved attachment's file name.
            char[] chrInvalidFileChars = Path.GetInvalidFileNameChars();
            // Only an inbound fax ("In") shows the sender; any other direction, including an empty
            // one, shows the recipient.
            if (strDirection == "In") {
                cmb_FromTo.Text = objCommData.FromAddress;
            }
            else {
                cmb_FromTo.Text = objCommData.ToAddress;
            }
            this.cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);
            // IndexOf matches the trimmed priority text against the combo items and yields -1 when
            // there is no match.
            cmb_Priority.SelectedIndex = this.cmb_Priority.Items.IndexOf(objCommData.Priority.Trim());
            // A CampaignID of -1 or below means no campaign, so the combo is blanked; 0 still
            // counts as a campaign and shows CampaignName.
            if (objCommData.CampaignID > -1)
            {
                this.cmb_Campaign.Text = objCommData.CampaignName;
            }
            else
                this.cmb_Campaign.Text = "";
            this.txt_CampaignValue.dblValue = objCommData.CampaignValue;
            this.cmb_Stage.Text = objCommData.Stage;
            this.cmb_Weighting.Text = objCommData.Weighting;
            this.RefreshServiceList(objCommData.Interest);

            // Any exception from loading the body HTML into the editor is swallowed, so the rest
            // of the form still loads with whatever body the editor holds.
            try
            {
                winHtml_Body.DocumentHTML = objCommData.Body;

            }
            catch
            {
            }
            this.cmb_StartDate.Date = objCommData.StartDate;
            this.cmb_StartTime.Text = objCommData.StartTime.ToString();
            this.txt_Subject.Text = objCommData.Subject;
            this.cmb_Contact.Text = objCommData.Contact;
            this.cmb_CallType.Text = objCommData.CallType;
            this.cmb_CommStatus.Text = objCommData.CommStatus;
            // Only a positive AssignToID is looked up in the Staff table; 0 or a negative value
            // leaves the combo blank.
            if (objCommData.AssignToID > 0)
                this.cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.AssignToID);
            else
                this.cmb_AssnToStaff.Text = "";
            // A completed communication shows its actual end date, while any other status shows
            // the follow-up date in the same end-date control. Both branches take the time from
            // EndTime.
            if (objCommData.CommStatus == "Completed")
            {
                this.cmb_EndDate.Enabled = true;
                this.cmb_EndTime.Enabled = true;
                this.cmb_EndDate.Date = objCommData.EndDate;
                this.cmb_EndTime.Text = objCommData.EndTime.ToString();
            }
            else
            {
                this.cmb_EndDate.Enabled = true;
                this.cmb_EndTime.Enabled = true;
                this.cmb_EndDate.Date = objCommData.FollowupDate;
                this.cmb_EndTime.Text = objCommData.EndTime.ToString();
            }
            // This test reads the combo's text after it was assigned above. So a blank status
            // disables the end fields even though the branch above enabled them.
            if (this.cmb_CommStatus.Text == "")
            {
                this.cmb_EndDate.Enabled = false;
                this.cmb_EndTime.Enabled = false;
            }
            // Mail-merge mode: the dialog stands for one or many recipients, so the client and job
            // combos show fixed text and are locked instead of being resolved from objCommData.
            if (strMailMargeType == "Client/Prospects/Contacts" || strMailMargeType == "Job")
            {
                this.rdg_Indexon.SelectedIndex = 0;
                if (strMailMargeType == "Client/Prospects/Contacts")
                {
                    if (strType == "Client")
                    {
                        // ClientID is set to the merge target only long enough for
                        // GetClientNameWithCode to format its name, then put back to 0 so the
                        // record itself stays unlinked.
                        objCommData.ClientID = intTypeID;
                        this.cmb_Client.Text = objCommData.GetClientNameWithCode();
                        objCommData.ClientID = 0;
                    }
                    else
                        this.cmb_Client.Text = "Multiple Clients";
                    this.cmb_Job.Text = "";
                }
                if (strMailMargeType == "Job")
                {
                    if (strType == "Job")
                    {
                        this.cmb_Client.Text = "Multiple Clients";
                        this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", intTypeID);
                        this.cmb_Job.Text = "";
                    }
                    else
                    {
                        this.cmb_Client.Text = "Multiple Clients";
                        this.cmb_Job.Text = "Multiple Jobs";
                    }
                }
                // Locks both party combos, their labels and the index-on radio group, so a merge
                // target cannot be re-indexed from this dialog.
                RelateFunctions.MakeReadOnly(cmb_Client, true);
                this.rdg_Indexon.Enabled = false;
                this.lbl_Client.ReadOnly = true;
                RelateFunctions.MakeReadOnly(cmb_Job, true);
                this.lbl_Job.ReadOnly = true;
                
            }
            else
            {
                // Works out strIndexOn in order of priority. A client record's own ClientType
                // comes first, then "Supplier" when only a supplier is linked. A "Supplier" merge
                // type overrides both, and "Client" is the fallback when nothing matched.
                RelateFunctions.MakeEnabled(cmb_Client, true);
                this.rdg_Indexon.Enabled = true;
                if (objCommData.ClientID > 0)
                {
                    string strClienttype;
                    strClienttype = RelateFunctions.GetString("Client", "ClientType", objCommData.ClientID).Trim();
                    if (strClienttype != "")
                    {
                        strIndexOn = strClienttype;
                    }
                }
                else
                {
                    if (objCommData.SupplierID > 0)
                    {
                        strIndexOn = "Supplier";
                    }
                }
                if (strMailMargeType == "Supplier")
                {
                    strIndexOn = "Supplier";
                }
                if (strIndexOn == "")
                    strIndexOn = "Client";
                // Radio positions map 0 Client, 1 Contact, 2 Prospect, 3 Supplier. Any other
                // strIndexOn value, such as an unexpected ClientType, leaves the selection as it
                // was.
                if (strIndexOn == "Client")
                    this.rdg_Indexon.SelectedIndex = 0;
                else if (strIndexOn == "Contact")
                    this.rdg_Indexon.SelectedIndex = 1;
                else if (strIndexOn == "Prospect")
                    this.rdg_Indexon.SelectedIndex = 2;
                else if (strIndexOn == "Supplier")
                    this.rdg_Indexon.SelectedIndex = 3;

                if (strIndexOn == "Client")
                {
                    // With no linked client, the combos are blanked, the job combo is locked and
                    // the communication button is disabled.
                    if (objCommData.ClientID > 0)
                    {
                        this.cmb_Client.Text = objCommData.GetClientNameWithCode();
                        // The job list is only opened when the combo text names a real client with
                        // a bracketed code (see IsClient). It is filtered by ClientID and
                        // preselects the record's job when JobID is positive.
                        if (IsClient(cmb_Client.Text))
                        {
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                            if (objCommData.JobID > 0)
                                this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                            else
                                this.cmb_Job.Text = "";
                        }
                        else
                        {
                            this.cmb_Job.Text = "";
                            RelateFunctions.MakeReadOnly(cmb_Job, true);
                            this.lbl_Job.ReadOnly = true;
                        }
                        this.tbn_Communication.Enabled = true;
                        // With communication folders on, PopulateTreeView builds the tree for this
                        // client and returns the name of the node to select; Nodes.Find searches
                        // all levels for it.
                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            VelroZo.FolderInfo objSettings = new VelroZo.FolderInfo();
                            objSettings.ConnStr = RelateVariables.ConnectionString;
                            dtClientStructure = new DataTable();
                            string strNodeName = this.PopulateTreeView("Client");
                            TreeNode[] tnFolderNodeCollection = tvw_Generic.Nodes.Find(strNodeName, true);
                            if (tnFolderNodeCollection.Length > 0)
                            {
                                tvw_Generic.Enabled = true;
                                tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                            }
                            else
                            {
                                // When the returned node is absent, the default client folder ID
                                // is used instead, and "0" when it cannot be converted. A folder
                                // ID of "0" means no folder: the tree is disabled and the footer
                                // hidden. Otherwise the footer names the selected folder's full
                                // path.
                                string strFolderID = "";
                                try
                                {
                                    strFolderID = Convert.ToString(RelateVariables.DefClientFolderID);
                                }
                                catch
                                {
                                    strFolderID = "0";
                                }
                                tnFolderNodeCollection = tvw_Generic.Nodes.Find(strFolderID, true);
                                tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                                if (strFolderID == "0")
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
                        // The contact is reapplied only when the record holds one, so an empty
                        // stored contact does not overwrite the combo.
                        if (objCommData.Contact.Length > 0)
                            this.cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                    {
                        this.cmb_Client.Text = "";
                        this.cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        this.lbl_Job.ReadOnly = true;
                        this.tbn_Communication.Enabled = false;
                    }
                }
                else if (strIndexOn == "Supplier")
                {
                    // A supplier mail merge mirrors the client merge above: SupplierID is set
                    // briefly to format the name, then reset to 0, and the supplier controls and
                    // radio group are locked.
                    if (strMailMargeType == "Supplier")
                    {
                        if (strType == "Supplier")
                        {
                            objCommData.SupplierID = intTypeID;
                            this.cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
                            objCommData.SupplierID = 0;
                        }
                        else
                            this.cmb_Supplier.Text = "Multiple Supplier";
                        RelateFunctions.MakeReadOnly(cmb_Supplier, true);
                        this.rdg_Indexon.Enabled = false;
                        this.lbl_Supplier.ReadOnly = true;
                    }
                    else
                    {
                        RelateFunctions.MakeEnabled(cmb_Supplier, true);
                        this.rdg_Indexon.Enabled = true;
                        // Same folder selection as the client branch, but it uses the supplier
                        // tree and DefSupplierFolderID for the fallback.
                        if (objCommData.SupplierID > 0)
                        {
                            this.cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
                            if (RelateSettings.UseCommFolders == "Yes")
                            {
                                string strNodeName = this.PopulateTreeView("Supplier");
                                TreeNode[] tnFolderNodeCollection = tvw_Generic.Nodes.Find(strNodeName, true);
                                if (tnFolderNodeCollection.Length > 0)
                                {
                                    tvw_Generic.Enabled = true;
                                    tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                                }
                                else
                                {
                                    string strFolderID = "";
                                    try
                                    {
                                        strFolderID = Convert.ToString(RelateVariables.DefSupplierFolderID);
                                    }
                                    catch
                                    {
                                        strFolderID = "0";
                                    }
                                    tnFolderNodeCollection = tvw_Generic.Nodes.Find(strFolderID, true);
                                    tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                                    if (strFolderID == "0")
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
                                this.cmb_Contact.Text = objCommData.Contact;
                        }
                        else
                            this.cmb_Supplier.Text = "";
                        // Runs for every non-merge supplier record, so the communication button
                        // stays disabled when indexing on a supplier.
                        this.tbn_Communication.Enabled = false;
                    }

                }
                else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
                {
                    // Contacts and prospects are both stored as Client rows, so their name comes
                    // from the Client table by ClientID with no code column.
                    if (objCommData.ClientID > 0)
                    {

                        this.cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", objCommData.ClientID);
                        // Only when the PostProspectWIP setting is "Yes" and the record is a
                        // prospect does the text pass through GetDescFromCodeDescCombo and the job
                        // combo get filled for that client.
                        if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
                        {
                            this.cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(this.cmb_ContactProspect.Text);
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                            if (objCommData.JobID > 0)
                                this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                            else
                                this.cmb_Job.Text = "";
                        }
                        this.tbn_Communication.Enabled = true;
                        // Folder selection uses the client tree and the default client folder, as
                        // in the client branch.
                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            string strNodeName = this.PopulateTreeView("Client");
                            TreeNode[] tnFolderNodeCollection = tvw_Generic.Nodes.Find(strNodeName, true);
                            if (tnFolderNodeCollection.Length > 0)
                            {
                                tvw_Generic.Enabled = true;
                                tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                            }
                            else
                            {
                                string strFolderID = "";
                                try
                                {
                                    strFolderID = Convert.ToString(RelateVariables.DefClientFolderID);
                                }
                                catch
                                {
                                    strFolderID = "0";
                                }
                                tnFolderNodeCollection = tvw_Generic.Nodes.Find(strFolderID, true);
                                tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                                if (strFolderID == "0")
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
                            this.cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                    {
                        this.cmb_ContactProspect.Text = "";
                        this.tbn_Communication.Enabled = false;
                    }
                }
                // Attachments are read first from the stored message file. If opening or parsing
                // it throws, the catch block lists the paths held in objCommData.Attachments
                // instead.
                this.lvw_Attachments.Items.Clear();

                if (objCommData.Attachments.Length > 0)
                {
                    string[] strAttachmentNameCollection = null;
                    string strAttachmentFullName = "";
                    string strAttachmentFilePath = "";
                    // The message file sits in the dated attachment store for StartDate, named by
                    // direction and unique ID, e.g. Direction "Out" and intUniqueID 42 give
                    // "OutMSG_42.rml".
                    strAttachmentFilePath = GetOrganisedAttachmentStore(objCommData.StartDate, this.strAttachmentStore);
                    strAttachmentFilePath = strAttachmentFilePath + "\\" + objCommData.Direction + "MSG_" + intUniqueID + ".rml";
                    // If the attachment store setting is empty the method returns here, so the
                    // list height and boolFolderChanged below are not updated.
                    if (strAttachmentStore.Length == 0) return ;

                    string strFileName = "";
                    ils_attachment.Images.Clear();
                    lvw_Attachments.Items.Clear();
                    try
                    {
                        //Create the EmailMessage object from the disk
                        FileStream readMessageFile = new FileStream(strAttachmentFilePath, FileMode.Open, FileAccess.Read);
                        EmailMessage email = new EmailMessage(readMessageFile);
                        string strSaveFileName = "";
                        int intCounter = 0;
                        int intSubfolderCounter = 0;

                        // Each attachment is saved into its own numbered subfolder (0, 1, 2 …)
                        // under the temp folder for this communication. Two attachments with the
                        // same file name therefore do not overwrite each other.
                        foreach (Quiksoft.EasyMail.Parse.Attachment atch in email.Attachments)
                        {
                            string strTempAttachmentFilePath = GetTempDirectory(objCommData.ID) + "\\" + intSubfolderCounter.ToString();
                            if (!Directory.Exists(strTempAttachmentFilePath))
                                Directory.CreateDirectory(strTempAttachmentFilePath);

                            strFileName = atch.Filename;
                            // Invalid file-name characters are removed one at a time, so a name
                            // like a:b.pdf is saved as ab.pdf.
                            if (strFileName != "")
                            {
                                foreach (char chrInvalidFileChar in chrInvalidFileChars)
                                {
                                    strFileName = strFileName.Replace(chrInvalidFileChar.ToString(), "");
                                }
                            }
                            strSaveFileName = GetTempDirectory(objCommData.ID) + "\\" + intSubfolderCounter.ToString() + "\\" + strFileName;
                            atch.Save(strSaveFileName, true);
                            // An icon is added only if the save produced a file, yet the list item
                            // still uses intCounter as its image index, so indexes line up with
                            // icons only while every save succeeds.
                            if (File.Exists(strSaveFileName.ToString()))
                            {
                                Icon currIcon = GetFileImageIndex(GetTempDirectory(intUniqueID) + "\\" + intSubfolderCounter.ToString() + "\\" + strFileName);
                                ils_attachment.Images.Add(currIcon);
                            }
                            lvw_Attachments.Items.Insert(intCounter, strFileName, intCounter);
                            // The sub-item holds the full temp path of the saved file, alongside
                            // the short name shown in the list.
                            lvw_Attachments.Items[intCounter].SubItems.Add(GetTempDirectory(intUniqueID) + "\\" + intSubfolderCounter.ToString() + "\\" + strFileName);
                            intCounter++;
                            intSubfolderCounter++;
                        }

                        readMessageFile.Close();
                        readMessageFile.Dispose();
                    }
                    catch (System.Exception e)
                    {
                        // Fallback: Attachments is a '|'-separated list of full paths. Each entry
                        // is shown by its file name with the full path as the sub-item, e.g.
                        // "C:\x\a.pdf|C:\x\b.doc" gives two items, "a.pdf" and "b.doc".
                        strAttachmentNameCollection = objCommData.Attachments.Split('|');
                        int intCounter = 0;
                        string strShortFileName = "";
                        foreach (Object attch in strAttachmentNameCollection)
                        {
                            strAttachmentFullName = attch.ToString();
                            FileInfo fileInfo = new FileInfo(strAttachmentFullName);
                            strShortFileName = fileInfo.Name;
                            Icon currIcon = GetFileImageIndex(strShortFileName);
                            ils_attachment.Images.Add(currIcon);
                            lvw_Attachments.Items.Insert(intCounter, strShortFileName, intCounter);
                            lvw_Attachments.Items[intCounter].SubItems.Add(strAttachmentFullName);
                            intCounter++;
                        }
                        strAttachmentNameCollection = null;
                    }

                }

                // The list is only given height when it has items; an empty list collapses to 0 so
                // it takes no space.
                if (lvw_Attachments.Items.Count > 0)
                    lvw_Attachments.Height = 65;
                else
                    lvw_Attachments.Height = 0;
                // Cleared last, so folder selections made while loading do not count as a user
                // change of folder.
                boolFolderChanged = false;
            }
        }
        #endregion
        #region Toolbar OutLookBar Show Folder
        /// <summary>
        /// The button's tooltip text doubles as the state flag: "Show Folders" means the folder
        /// panel is collapsed.
        /// </summary>
        private void btn_ShowHide_Click(object sender, System.EventArgs e)
        {
            if (this.btn_ShowHide.ToolTip == "Show Folders")
            {
                splitContainer1.Panel1Collapsed = false;
                
                // A remembered splitter position of 25 or less is treated as too narrow and
                // replaced with 120, e.g. 10 becomes 120 while 200 is kept.
                if (this.intLastSplitPosition > 25)
                { }
                else
                intLastSplitPosition = 120;
                splitContainer1.SplitterDistance = this.intLastSplitPosition;
                this.btn_ShowHide.ToolTip = "Hide Folders";
            }
            else
            {
                // The current splitter position is saved before collapsing, so the next show
                // restores the width the user had.
                this.intLastSplitPosition = splitContainer1.SplitterDistance;
                splitContainer1.Panel1Collapsed = true;
                splitContainer1.SplitterDistance = 10;
                this.btn_ShowHide.ToolTip = "Show Folders";
                this.ResizeForm();
                
            }
        }
        #endregion
        #endregion
        #region Class Methods
        /// <summary>
        /// Returns the TempAttachments folder under the application temp directory, creating it if
        /// missing. If creation fails the error is shown and the path is still returned, so callers
        /// may get a folder that does not exist.
        /// </summary>
        public static string GetTempDirectory()
        {
            string RetVal = RelateFunctions.GetTempDirectory();
            RetVal = RetVal + "TempAttachments";
            if (Directory.Exists(RetVal))
                return RetVal;
            else
            {
                try
                {
                    Directory.CreateDirectory(RetVal);
                }
                catch (System.Exception e)
                {
                    RelateMessage.ShowException("Create Temporary Directory", e.ToString());
                }
                return RetVal;
            }
        }
        /// <summary>
        /// A positive communication ID adds a subfolder named after it, e.g. 57 gives
        /// TempAttachments\57. An ID of 0 or below falls back to the shared TempAttachments folder,
        /// as the parameterless overload does.
        /// </summary>
        public static string GetTempDirectory(int intCommunicationID)
        {
            string RetVal = RelateFunctions.GetTempDirectory();
            if (intCommunicationID > 0)
                RetVal = RetVal + "TempAttachments\\" + intCommunicationID.ToString();
            else
                RetVal = RetVal + "TempAttachments";
            if (Directory.Exists(RetVal))
                return RetVal;
            else
            {
                try
                {
                    Directory.CreateDirectory(RetVal);
                }
                catch (System.Exception e)
                {
                    RelateMessage.ShowException("Create Temporary Directory", e.ToString());
                }
                return RetVal;
            }
        }
        /// <summary>
        /// Splits text of the form "Name [Code]" at the last brackets, e.g. "Acme Ltd [AC01]" gives
        /// name "Acme Ltd" and code "AC01". It is true only when a code was found and the name/code
        /// pair resolves to a positive client ID.
        /// </summary>
        private bool IsClient(string strComboValue) {
            int intClientID = 0;
            string strClientName = "";
            string strClientCode = "";
            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0) {
                int intCode1 = strComboValue.LastIndexOf("[");
                int intCode2 = strComboValue.LastIndexOf("]");
                // A '[' at position 0 or a missing bracket fails this test, and a ']' before '['
                // fails the next one. In those cases the whole trimmed text is used as the name
                // with an empty code, which always makes the method return false.
                if (intCode1 > 0 && intCode2 > 0) {
                    if (intCode2 > intCode1) {
                        strClientCode = strComboValue.Substring(intCode1 + 1, intCode2 - intCode1 - 1);
                        strClientName = strComboValue.Substring(0, intCode1);
                        strClientName = strClientName.Trim();
                    }
                    else
                        strClientName = strComboValue;
                }
                else
                    strClientName = strComboValue;
                intClientID = objCommData.GetClientIDByCodeAndName(strClientName, strClientCode);

            }
            if (intClientID > 0 && strClientCode.Length > 0)
                return true;

            else
                return false;
        }
        /// <summary>
        /// Gets the small shell icon for the file name, so the icon depends on the name's
        /// extension.
        /// </summary>
        private Icon GetFileImageIndex(string strFileName)
        {
            return FileIcon.GetFileIcon(strFileName, FileIcon.IconSize.Small, false);
        }
        /// <summary>
        /// Reads one named value from a fixed subkey under HKEY_CURRENT_USER and returns it as
        /// text. It returns an empty string when the subkey or the value does not exist.
        /// </summary>
        private string GetShowAllFolderStatusInRegistry(string strFieldName)
        {
            object objResult;
            string strResult = "";

            string MyKey;
            MyKey = "Software\\Relate Software\\NorbeLor\\\\CheckStatusFax";
            Microsoft.Win32.RegistryKey thisapplication = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey thisreg = thisapplication.OpenSubKey(MyKey);
            if (thisreg != null)
            {
                if (thisreg.GetValue(strFieldName) == null)
                {
                    strResult = "";
                }
                else
                {
                    objResult = thisreg.GetValue(strFieldName);
                    strResult = objResult.ToString();
                }
            }
            thisapplication.Close();
            return strResult;

        }

        /// <summary>
        /// Uses the same "Name [Code]" parsing as IsClient but returns the looked-up ID itself. So
        /// text without a bracketed code can still resolve to a client by name alone, and empty
        /// text gives 0.
        /// </summary>
        private int GetClientID(string strComboValue)
        {
            int intClientID = 0;
            string strClientName = "";
            string strClientCode = "";
            strComboValue = strComboValue.Trim();

            if (strComboValue.Length > 0)
            {
                int intCode1 = strComboValue.LastIndexOf("[");
                int intCode2 = strComboValue.LastIndexOf("]");
                if (intCode1 > 0 && intCode2 > 0)
                {
                    if (intCode2 > intCode1)
                    {
                        string strAllString = strComboValue;
                        strClientCode = strAllString.Substring(intCode1 + 1, intCode2 - intCode1 - 1);
                        strClientName = strAllString.Substring(0, intCode1);
                        strClientName = strClientName.Trim();
                    }
                    else
                        strClientName = strComboValue;
                }
                else
                    strClientName = strComboValue;
                intClientID = objCommData.GetClientIDByCodeAndName(strClientName, strClientCode);
            }
            return intClientID;
        }
        #endregion

        #region Client Changed
        /// <summary>
        /// A read-only combo means the form is in mail-merge mode or otherwise locked, so text
        /// changes are ignored and nothing below runs.
        /// </summary>
        private void cmb_Client_TextChanged(object sender, System.EventArgs e)
        {
            if (cmb_Client.ReadOnly) 
                return; 

            string strClientName = this.cmb_Client.Text.Trim();
            if (strClientName.Length > 0)
            {
                // ClientID is updated on every edit of the text, so a partial or unknown name sets
                // it to 0 and takes the disabling branch below.
                objCommData.ClientID = GetClientID(strClientName);                    
                if (objCommData.ClientID > 0)
                {
                    // A resolved client replaces the contact text with the client's Contact1
                    // field, overwriting what was shown.
                    this.cmb_Contact.Text = RelateFunctions.GetString("Client", "Contact1", objCommData.ClientID, "ID").Trim();
                    this.tbn_Communication.Enabled = true;
                    if (IsClient(strClientName))
                    {
                        RelateFunctions.MakeEnabled(cmb_Job, true);
                        bool blnHaveJobData = false;

                        blnHaveJobData = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                        // Outside View mode, the first job is picked automatically when the client
                        // has jobs and none is shown yet.
                        if (blnHaveJobData && strMode != "View" && cmb_Job.Text.Length == 0)
                            cmb_Job.ItemIndex = 0;
                    }
                    else
                    {
                        this.cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        this.lbl_Job.ReadOnly = true;
                    }

                    #region Update For Communication Folder
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        string strNodeName = this.PopulateTreeView("Client");
                        // When PopulateTreeView returns "0", the default client folder ID is
                        // tried, and "0" again if it cannot be converted. The footer is shown only
                        // when the selected node's name is not "0".
                        if (strNodeName == "0")
                        {
                            try
                            {
                                strNodeName = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strNodeName = "0";
                            }
                        }
                        TreeNode[] tnFolderNodeCollection = tvw_Generic.Nodes.Find(strNodeName, true);
                        
                        if (tnFolderNodeCollection.Length > 0)
                        {
                            tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                pnl_FolderFooter.Visible = false;

                            }
                            else
                            {
                                this.pnl_FolderFooter.Visible = true;
                                this.lbl_FolderFooter.Text = "This Communication has been indexed into " + this.tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                            tvw_Generic.Enabled = true;
                        }
                    }
                    #endregion
                }
                else
                {
                    // An unresolved client disables the folder tree, hides the footer, locks the
                    // job combo and disables the communication button, the same as for empty text.
                    tvw_Generic.Enabled = false;
                    pnl_FolderFooter.Visible = false;

                    this.cmb_Job.Text = "";
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    this.lbl_Job.ReadOnly = true;
                    this.tbn_Communication.Enabled = false;

                }
            }
            else
            {
                tvw_Generic.Enabled = false;
                pnl_FolderFooter.Visible = false;

                this.cmb_Job.Text = "";
                RelateFunctions.MakeReadOnly(cmb_Job, true);
                this.lbl_Job.ReadOnly = true;
                this.tbn_Communication.Enabled = false;
            }
        }
        #endregion
        #region show all folders checkbox event.
        /// <summary>
        /// Rebuilds the folder tree for the current index type: client, contact and prospect use
        /// the client tree, and supplier uses its own. It then reselects the node PopulateTreeView
        /// returns.
        /// </summary>
        private void chk_ShowAllFolders_CheckStateChanged(object sender, System.EventArgs e)
        {
            string strNode = "";
            if (strIndexOn == "Client" || strIndexOn == "Contact" || strIndexOn == "Prospect")
                strNode = this.PopulateTreeView("Client");

            if (strIndexOn == "Supplier")
                strNode = this.PopulateTreeView(strIndexOn);


            // The flag is saved before reselecting and restored afterwards, so rebuilding the tree
            // leaves boolFolderChanged as it was.
            bool blBoolFolderChanged = this.boolFolderChanged;
            TreeNode[] tnFolderNodeCollection = tvw_Generic.Nodes.Find(strNode, true);
            if (tnFolderNodeCollection.Length > 0)
                tvw_Generic.SelectedNode = tnFolderNodeCollection[0];
            boolFolderChanged = blBoolFolderChanged;


        }

        #endregion
    }
}
