/*
 * Drives the index-on section of the communication dialog. Choosing an index type on the radio
 * group shows and places the matching lookup combos and refills their lists from fixed SQL. When
 * the comm-folder setting is "Yes", it also rebuilds the folder tree for the chosen client or
 * supplier and selects the communication's folder. PopulateTreeView fetches a folder table, and
 * CreateDefaultFolderTree with the recursive AddChildNodes turns its ParentFolderID links into
 * nodes under a root named "0". The handler then looks up the node whose Name equals the folder
 * ID. Other helpers keep checkbox and splitter state in the current user's registry, save e-mail
 * attachments into per-communication temp folders and walk a control tree setting editors
 * read-only.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Quiksoft.EasyMail.Parse;
using VelroZo;
using RelateControls;

namespace NorbeLor
{
    public partial class frmCommunicationDlg : frm_Master
    {
        #region Events
       /// <summary>
       /// Radio index 0 is Client, 1 Contact, 2 Prospect and 3 Supplier, and strIndexOn records the
       /// matching word for the folder checks further down. The layout part runs first and the
       /// folder part second, because the folder checks read the combo texts the layout part has
       /// just restored.
       /// </summary>
       private void rdg_Indexon_SelectedIndexChanged(object sender, EventArgs e)
        {
                // Runs before any branch, and the branches below only ever set controls visible,
                // never hidden.
                ControlVisible();
                if (rdg_Indexon.SelectedIndex == 0)
                {
                    // Rows are fixed pixel positions: labels at x 10 and y 143, 165 or 188, combos
                    // at x 85 and y 139, 162 or 185, so moving one field means moving the matching
                    // label and combo together.
                    strIndexOn = "Client";
                    // The registration type is trimmed before comparing, so surrounding spaces
                    // still match; with "Architects" Job takes the top row and Client the middle
                    // row, otherwise Client keeps its current position and Job is placed on the
                    // middle row.
                    if (RelateVariables.RegistrationType.Trim() == "Architects")
                    {
                        this.lbl_Client.Visible = true;
                        this.cmb_Client.Visible = true;
                        this.lbl_Job.Visible = true;
                        this.cmb_Job.Visible = true;

                        this.lbl_Contact.Visible = true;
                        this.cmb_Contact.Visible = true;
                        this.lbl_Contact.Text = "Contact";

                        this.lbl_Contact.Location = new System.Drawing.Point(10, 188);
                        this.cmb_Contact.Location = new System.Drawing.Point(85, 185);
                        // In this layout the stored contact is written back without first checking
                        // whether a client has been chosen.
                        this.cmb_Contact.Text = objCommData.Contact;
                        this.lbl_Job.Location = new System.Drawing.Point(10, 143);
                        this.cmb_Job.Location = new System.Drawing.Point(85, 139);
                        // Fills the job combo from the Job table using Code and Name before the
                        // text-changed handler is attached.
                        RelateFunctions.PopulateDescLookUpCombo(this.cmb_Job, "Job", "Code", "Name");
                        this.cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);
                        this.lbl_Client.Location = new System.Drawing.Point(10, 165);
                        this.cmb_Client.Location = new System.Drawing.Point(85, 162);

                        // From here the client field is locked, the index type can no longer be
                        // switched on this form and the client-info button is hidden.
                        lbl_Client.ReadOnly = true;
                        cmb_Client.ReadOnly = true;
                        rdg_Indexon.Enabled = false;
                        btn_ClientInfo.Visible = false;
                    }
                    else
                    {
                        this.lbl_Client.Visible = true;
                        this.cmb_Client.Visible = true;
                        this.btn_ClientInfo.Visible = true;
                        // The client-info button sits at the right end of the top row, next to the
                        // client combo.
                        this.btn_ClientInfo.Location = new System.Drawing.Point(376, 138);

                        this.lbl_Job.Visible = true;
                        this.cmb_Job.Visible = true;

                        this.lbl_Contact.Visible = true;
                        this.lbl_Contact.Text = "Contact";
                        this.cmb_Contact.Visible = true;
                        this.lbl_Contact.Location = new System.Drawing.Point(10, 188);
                        this.cmb_Contact.Location = new System.Drawing.Point(85, 185);
                        // The stored contact is restored only when a client has been chosen; with
                        // an empty client the contact combo keeps whatever text it had.
                        if (this.cmb_Client.Text.Trim().Length > 0)
                            this.cmb_Contact.Text = objCommData.Contact;

                        this.lbl_Job.Location = new System.Drawing.Point(10, 165);
                        this.cmb_Job.Location = new System.Drawing.Point(85, 162);
                    }
                }
                // Supplier uses two rows, supplier on top and contact below, and hides the
                // client-info button because that button belongs to the client-side index types.
                if (rdg_Indexon.SelectedIndex == 3)
                {
                    strIndexOn = "Supplier";
                    this.lbl_Supplier.Visible = true;
                    this.cmb_Supplier.Visible = true;
                    this.lbl_Supplier.Location = new System.Drawing.Point(10, 143);
                    this.cmb_Supplier.Location = new System.Drawing.Point(85, 139);
                    this.btn_ClientInfo.Visible = false;
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(10, 165);
                    cmb_Contact.Location = new System.Drawing.Point(85, 162);
                    // Same rule as for Client: the saved contact comes back only if a supplier is
                    // already chosen.
                    if (this.cmb_Supplier.Text.Trim().Length > 0)
                        this.cmb_Contact.Text = objCommData.Contact;
                    // Display text is the name alone when the code is empty, otherwise the name
                    // followed by the code in brackets, so name Acme with code AC1 shows as "Acme
                    // [AC1]"; rows sort by name, then by code.
                    RelateFunctions.PopulateLookUpCombo(this.cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
                }
                // Contact and Prospect share lbl_Contacts and cmb_ContactProspect, with only the
                // label text telling them apart, and the lower contact combo is relabelled
                // "Sub-Contact".
                if (rdg_Indexon.SelectedIndex == 1)
                {
                    strIndexOn = "Contact";
                    this.lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Contact";
                    this.cmb_ContactProspect.Visible = true;
                    this.lbl_Contacts.Location = new System.Drawing.Point(10, 143);
                    this.cmb_ContactProspect.Location = new System.Drawing.Point(85, 139);
                    this.btn_ClientInfo.Visible = true;
                    this.btn_ClientInfo.Location = new System.Drawing.Point(376, 138);
                    this.lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    this.cmb_Contact.Visible = true;
                    this.lbl_Contact.Location = new System.Drawing.Point(10, 165);
                    this.cmb_Contact.Location = new System.Drawing.Point(85, 162);
                    if (this.cmb_ContactProspect.Text.Trim().Length > 0)
                        this.cmb_Contact.Text = objCommData.Contact;
                    // Only Client rows whose ClientType is 'Contact' are listed, ordered by name.
                    RelateFunctions.PopulateLookUpCombo(this.cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Contact' Order By N.Name");
                }
                // PostProspectWIP is compared with "Yes" exactly, so any other value, including a
                // different letter case or an empty setting, takes the first layout.
                if (rdg_Indexon.SelectedIndex == 2)
                {
                    strIndexOn = "Prospect";
                    // Without WIP posting, Prospect uses the same two-row layout as Contact.
                    if (RelateSettings.PostProspectWIP != "Yes")
                    {
                        this.lbl_Contacts.Visible = true;
                        lbl_Contacts.Text = "Prospect";
                        this.cmb_ContactProspect.Visible = true;
                        this.lbl_Contacts.Location = new System.Drawing.Point(10, 143);
                        this.cmb_ContactProspect.Location = new System.Drawing.Point(85, 139);
                        this.btn_ClientInfo.Visible = true;

                        this.btn_ClientInfo.Location = new System.Drawing.Point(376, 138);
                        this.lbl_Contact.Visible = true;
                        lbl_Contact.Text = "Sub-Contact";
                        this.cmb_Contact.Visible = true;
                        this.lbl_Contact.Location = new System.Drawing.Point(10, 165);
                        this.cmb_Contact.Location = new System.Drawing.Point(85, 162);
                        if (this.cmb_ContactProspect.Text.Trim().Length > 0)
                            this.cmb_Contact.Text = objCommData.Contact;
                        // Same query as the Contact list but filtered on ClientType 'Prospect'.
                        RelateFunctions.PopulateLookUpCombo(this.cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                    }
                    // With WIP posting, a Job row is added at y 162, which pushes the sub-contact
                    // down to the third row at y 185.
                    if (RelateSettings.PostProspectWIP == "Yes")
                    {
                        this.lbl_Contacts.Visible = true;
                        lbl_Contacts.Text = "Prospect";
                        this.cmb_ContactProspect.Visible = true;
                        this.lbl_Contacts.Location = new System.Drawing.Point(10, 143);
                        this.cmb_ContactProspect.Location = new System.Drawing.Point(85, 139);
                        this.btn_ClientInfo.Visible = true;
                        this.btn_ClientInfo.Location = new System.Drawing.Point(376, 138);

                        this.lbl_Job.Location = new System.Drawing.Point(10, 165);
                        this.cmb_Job.Location = new System.Drawing.Point(85, 162);

                        this.lbl_Job.Visible = true;
                        this.cmb_Job.Visible = true;

                        this.lbl_Contact.Visible = true;
                        lbl_Contact.Text = "Sub-Contact";
                        this.cmb_Contact.Visible = true;
                        this.lbl_Contact.Location = new System.Drawing.Point(10, 188);
                        this.cmb_Contact.Location = new System.Drawing.Point(85, 185);
                        if (this.cmb_ContactProspect.Text.Trim().Length > 0)
                            this.cmb_Contact.Text = objCommData.Contact;
                        RelateFunctions.PopulateLookUpCombo(this.cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                    }

                }
                // Runs after every branch so the form height fits whichever rows are now visible.
                ResizeForm();
            // Client, Contact and Prospect all load the client folder tree, and only Supplier
            // loads the supplier tree.
            if (RelateSettings.UseCommFolders == "Yes")
            {
                string strFolderID;
                TreeNode[] nd;

                if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
                {
                     if (RelateSettings.UseCommFolders == "Yes" )
                     {
                         // PopulateTreeView rebuilds the tree and returns the communication's
                         // stored FolderID as text; "0" means no folder, so the client default
                         // folder ID is tried instead, and if converting it throws, "0" leads to
                         // the root node.
                         strFolderID = PopulateTreeView("Client");
                         if (strFolderID == "0")
                         {
                             try
                             { 
                                 strFolderID = Convert.ToString(RelateVariables.DefClientFolderID);
                             }
                             catch
                             {
                                 strFolderID = "0";
                             }
                         }
                         // Find searches every level for nodes whose Name equals the ID; names are
                         // folder IDs set in AddChildNodes and the root is "0". If nothing
                         // matches, the selection, tree state and footer are left as
                         // PopulateTreeView set them.
                         nd = this.tvw_Generic.Nodes.Find(strFolderID, true);
                         if (nd.Length > 0)
                         {
                             tvw_Generic.SelectedNode = nd[0];
                             // The root stands for no folder, so the footer is hidden here,
                             // although the check below still sets its final visibility.
                             if (tvw_Generic.SelectedNode.Name == "0")
                             {
                                 pnl_FolderFooter.Visible = false;
                             }
                             // For Staff the tree is locked and the footer hidden while adding, or
                             // while the combo for the chosen index type is empty; for example
                             // Staff with strIndexOn "Contact" and no contact picked disables the
                             // tree.
                             if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && strIndexOn == "Client" && this.cmb_Client.Text.Length == 0) || (strType == "Staff" && (strIndexOn == "Prospect" || strIndexOn == "Contact") && this.cmb_ContactProspect.Text.Length == 0))
                             {
                                 tvw_Generic.Enabled = false;
                                 pnl_FolderFooter.Visible = false;
                             }
                             else
                             {
                                 tvw_Generic.Enabled = true;
                                 pnl_FolderFooter.Visible = true;
                                 // FullPath joins node texts from the root down, and the root's
                                 // text is empty, so a folder Letters under the root shows as
                                 // "\Letters".
                                 lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                             }
                         }
                     }
                }
                if (rdg_Indexon.SelectedIndex == 3)
                {
                     if (RelateSettings.UseCommFolders == "Yes")
                     {
                         // Supplier side of the same steps, falling back to the default supplier
                         // folder ID when the communication has no folder.
                         strFolderID = PopulateTreeView("Supplier");
                         if (strFolderID == "0")
                         {
                             try
                             {
                                 strFolderID = Convert.ToString(RelateVariables.DefSupplierFolderID);
                             }
                             catch
                             {
                                 strFolderID = "0";
                             }
                         }
                         nd = this.tvw_Generic.Nodes.Find(strFolderID, true);
                         if (nd.Length > 0)
                         {
                             tvw_Generic.SelectedNode = nd[0];
                             if (tvw_Generic.SelectedNode.Name == "0")
                             {
                                 pnl_FolderFooter.Visible = false;
                             }
                             // Unlike the client check, this one reads only the supplier combo and
                             // ignores strIndexOn.
                             if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && this.cmb_Supplier.Text.Length == 0))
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
                }
            }
        }
        #endregion Events
        #region User Defined Functions

        /// <summary>
        /// Reloads tvw_Generic with folder rows for the current client or supplier and returns
        /// objCommData.FolderID as a string. With show-all ticked, department 0 is passed,
        /// otherwise the user's DeptID. The table is kept in dtClientStructure or
        /// dtSupplierStructure. Any other strRefType leaves the tree as it is but still returns the
        /// folder ID.
        /// </summary>
        string PopulateTreeView(string strRefType)
        {
            FolderInfo objData = new FolderInfo();
            objData.ConnStr = RelateVariables.ConnectionString;
            if (strRefType == "Client")
            {
                dtClientStructure = new DataTable();
                if (chk_ShowAllFolders.Checked)
                    dtClientStructure = objData.FetchClientFolderInfo(objCommData.ClientID, "Client", 0);
                else
                    dtClientStructure = objData.FetchClientFolderInfo(objCommData.ClientID, "Client", RelateVariables.DeptID);

                CreateDefaultFolderTree(tvw_Generic, dtClientStructure);
                // An ID of 0 means no client is linked, so the tree is disabled; unlike the
                // supplier branch, the footer is not changed here.
                if (objCommData.ClientID == 0)
                    tvw_Generic.Enabled = false;
                else
                    tvw_Generic.Enabled = true;
            }
            if (strRefType == "Supplier")
            {
                dtSupplierStructure = new DataTable();
                if (chk_ShowAllFolders.Checked)
                    dtSupplierStructure = objData.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", 0);
                else
                    dtSupplierStructure = objData.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", RelateVariables.DeptID);

                CreateDefaultFolderTree(tvw_Generic, dtSupplierStructure);
                // For suppliers, the footer visibility also follows whether a supplier is linked.
                if (objCommData.SupplierID == 0)
                {
                    pnl_FolderFooter.Visible = false;
                    tvw_Generic.Enabled = false;
                }
                else
                {
                    pnl_FolderFooter.Visible = true;
                    tvw_Generic.Enabled = true;
                }
            }
            string strFolderID = "";
            // If the conversion throws, "0" is returned, which callers treat as no stored folder.
            try
            {
                strFolderID = Convert.ToString(objCommData.FolderID);
            }
            catch
            {
                strFolderID = "0";
            }
            return strFolderID;
        }

        /// <summary>
        /// Clears the tree and rebuilds it under one root with empty text and Name "0", so
        /// top-level folders are rows whose ParentFolderID is 0. BeginUpdate and EndUpdate hold off
        /// repainting while the nodes are added.
        /// </summary>
        private void CreateDefaultFolderTree(TreeView treeView, DataTable dtFolderStructure)
        {
            treeView.Nodes.Clear();
            TreeNode root = new TreeNode("");
            root.Name = "0";

            treeView.BeginUpdate();
            AddChildNodes(root, 0, dtFolderStructure);
            treeView.Nodes.Add(root);

            // The selection is read after Clear and after the new root is added, then kept or
            // replaced below.
            TreeNode selectedNode = treeView.SelectedNode;

            // With expand-all ticked, the whole tree is opened; otherwise it is collapsed and only
            // the selected node, or the root when none is selected, is expanded one level so the
            // top folders show.
            if (chk_ExpandAllFolders.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                treeView.ExpandAll();
                if (selectedNode != null)
                {
                    treeView.SelectedNode = selectedNode;
                    treeView.SelectedNode.EnsureVisible();
                }
            }
            else
            {
                treeView.CollapseAll();
                if (selectedNode == null)
                    treeView.SelectedNode = root;
                else
                    treeView.SelectedNode = selectedNode;

                if (treeView.SelectedNode != null)
                {
                    treeView.SelectedNode.Expand();
                    treeView.SelectedNode.EnsureVisible();
                }
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Builds the tree depth-first: it takes the rows whose ParentFolderID equals parentId,
        /// adds a node for each and recurses with that row's FolderID. For example, rows (1, parent
        /// 0, Letters) and (2, parent 1, Signed) give root &gt; Letters &gt; Signed. The rows must
        /// form a tree, because a cycle of ParentFolderID links would keep recursing.
        /// </summary>
        private void AddChildNodes(TreeNode tnRoot, int parentId, DataTable dtClientFolderStructure)
        {
            // The filter is built by concatenating the integer, so ParentFolderID must be a
            // numeric column.
            DataRow[] childRows = dtClientFolderStructure.Select("ParentFolderID=" + parentId);
            foreach (DataRow childRow in childRows)
            {
                TreeNode tnNode = new TreeNode(childRow["FolderDesc"].ToString());
                // FolderID goes through int before ToString, so a stored 5 becomes "5", the same
                // form the handler passes to Nodes.Find.
                tnNode.Name = Convert.ToInt32(childRow["FolderID"]).ToString();
                tnRoot.Nodes.Add(tnNode);
                AddChildNodes(tnNode, Convert.ToInt32(childRow["FolderID"]), dtClientFolderStructure);
            }
        }

        /// <summary>
        /// Stores the value as a string under the CheckStatusMail subkey of the current user's
        /// hive; CreateSubKey opens that subkey, creating it when it is missing.
        /// </summary>
        private void SetShowAllFolderStatusInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey rkCurrentUser = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey rk = rkCurrentUser.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\CheckStatusMail");
            rk.SetValue(strFieldName, strCheckStatus);
            rkCurrentUser.Close();
        }

        /// <summary>
        /// Returns "" when the subkey or the named value does not exist, otherwise the stored value
        /// as text, so callers must treat "" as not yet saved.
        /// </summary>
        private string GetShowAllFolderStatusInRegistry(string strFieldName)
        {
            string strValue = "";
            Microsoft.Win32.RegistryKey rkCurrentUser = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey rk = rkCurrentUser.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\CheckStatusMail");
            if (rk != null)
            {
                if (rk.GetValue(strFieldName) == null)
                {
                    strValue = "";
                }
                else
                {
                    strValue = rk.GetValue(strFieldName).ToString();
                }
            }
            rkCurrentUser.Close();
            return strValue;
        }


        /// <summary>
        /// Same pattern as the checkbox store but under the SplitterMailDlg subkey; it writes
        /// whatever string it is given.
        /// </summary>
        private void SetFolderPanelWidthInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey rkCurrentUser = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey rk = rkCurrentUser.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\SplitterMailDlg");
            rk.SetValue(strFieldName, strCheckStatus);
            rkCurrentUser.Close();
        }

        /// <summary>
        /// Returns "" when nothing is stored, so callers need their own default width.
        /// </summary>
        private string GetFolderPanelWidthInRegistry(string strFieldName)
        {
            string strValue = "";
            Microsoft.Win32.RegistryKey rkCurrentUser = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey rk = rkCurrentUser.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\SplitterMailDlg");
            if (rk != null)
            {
                if (rk.GetValue(strFieldName) == null)
                {
                    strValue = "";
                }
                else
                {
                    strValue = rk.GetValue(strFieldName).ToString();
                }
            }
            rkCurrentUser.Close();
            return strValue;
        }

        /// <summary>
        /// Applies the same Architects layout as the Client branch of the index handler, so the two
        /// places must be changed together. Any other registration type leaves the form untouched.
        /// </summary>
        private void ChangeClientJobLocation()
        {
            //Change Client & Job Location on the Form if the Registration Lies in the Category of Architects only
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                this.lbl_Job.Location = new System.Drawing.Point(10, 143);
                this.cmb_Job.Location = new System.Drawing.Point(85, 139);
                RelateFunctions.PopulateDescLookUpCombo(this.cmb_Job, "Job", "Code", "Name");
                this.cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);
                this.lbl_Client.Location = new System.Drawing.Point(10, 165);
                this.cmb_Client.Location = new System.Drawing.Point(85, 162);
                lbl_Client.ReadOnly = true;
                cmb_Client.ReadOnly = true;
                rdg_Indexon.Enabled = false;
                btn_ClientInfo.Visible = false;
            }
        }

        /// <summary>
        /// Returns 0 when no attachment store path is set, 1 when it is set but the directory is
        /// missing, and 2 when the directory exists.
        /// </summary>
        private int IsStorageValid()
        {
            if (strAttachmentStore == "")
                return 0;
            if (!Directory.Exists(strAttachmentStore))
                return 1;
            return 2;
        }

        /// <summary>
        /// Parses the saved original e-mail and writes each attachment whose cleaned name is found
        /// in objCommData.Attachments to a numbered subfolder of this communication's temp folder,
        /// returning the file paths. It also rebuilds dtAttachFileNames and adds one icon per kept
        /// attachment to ils_attachment. It returns an empty list when attachments are already
        /// extracted, no file is set or the file cannot be opened; later errors show a message and
        /// return what was gathered so far.
        /// </summary>
        ArrayList GetAttachments()
        {
            ArrayList attachstr = new ArrayList();
            if (AttachmentExtracted)
                return attachstr;
            if (strOriginalEMailFile.Length == 0)
                return attachstr;
            dtAttachFileNames = new DataTable(); 
            // Characters not allowed in file names are removed from each attachment name, so
            // "a:b?.pdf" becomes "ab.pdf".
            char[] invalidchar = System.IO.Path.GetInvalidFileNameChars();

            dtAttachFileNames.Columns.Add("FileName", System.Type.GetType("System.String"));
            FileStream EMLFile = null;
            try
            {
                try
                {
                    EMLFile = new FileStream(strOriginalEMailFile, FileMode.Open, FileAccess.Read);
                }
                catch
                {
                    return attachstr;
                }

                EmailMessage objMessage = new EmailMessage(EMLFile);


                string strTempAttFileName = "";
                string strAttachmentFileName = "";
                int i = 0;


                foreach (Attachment MessageAttachment in objMessage.Attachments)
                {
                    // The subfolder number i counts only kept attachments, but a folder is created
                    // before the name checks, so a skipped attachment's folder is reused by the
                    // next kept one: skip the first and keep the second, and both use folder 0.
                    string strTempDirectoryName = GetTempDirectory(this.intUniqueID) + "\\" + i.ToString();
                    strAttachmentFileName = MessageAttachment.Filename;
                    if (!Directory.Exists(strTempDirectoryName))
                        Directory.CreateDirectory(strTempDirectoryName);
                    if (strAttachmentFileName != "")
                    {
                        foreach (char c in invalidchar)
                        {
                            strAttachmentFileName = strAttachmentFileName.Replace(c.ToString(), "");
                        }

                        // An attachment is kept only when its cleaned name is found in
                        // objCommData.Attachments; others are skipped without advancing i.
                        int strLocation = objCommData.Attachments.IndexOf(strAttachmentFileName);

                        if (strLocation < 0)
                        {
                            continue;
                        }

                        strTempAttFileName = GetTempDirectory(intUniqueID) + @"\" + i.ToString() + @"\" + strAttachmentFileName;
                        // i always equals the list's Count here, so this insert appends and list
                        // positions match subfolder numbers.
                        attachstr.Insert(i, strTempAttFileName);
                        // Apostrophes are removed only from the name stored in the table, not from
                        // the path on disk, so "O'Neil.doc" is listed as "ONeil.doc".
                        dtAttachFileNames.Rows.Add(new object[] { strAttachmentFileName.Replace("'", "") });
                        // A file left from an earlier extraction is reused instead of being saved
                        // again, and in both cases its icon is added so the icon list stays in
                        // step with the returned paths.
                        if (File.Exists(strTempAttFileName))
                        {
                            Icon ic = GetFileImageIndex(strTempAttFileName);
                            ils_attachment.Images.Add(ic);
                        }
                        else
                        {
                            MessageAttachment.Save(strTempAttFileName, true);

                            Icon ic = GetFileImageIndex(GetTempDirectory(intUniqueID) + @"\" + i.ToString() + @"\" + strAttachmentFileName);
                            ils_attachment.Images.Add(ic);
                        }
                        i++;
                    }
                }
                dtAttachFileNames.AcceptChanges();
                EMLFile.Close();
                EMLFile.Dispose();
            }
            catch (Exception ex)
            {
                RelateMessage.MsgInformation("Could not create E-Mail Message" + "\n" + "\n" + ex.Message);
            }
            return attachstr;
        }

        /// <summary>
        /// Appends "TempAttachments" and, for a positive ID, the ID as a subfolder directly to the
        /// shared temp path, so ID 42 gives &lt;temp&gt;TempAttachments\42 while 0 or less gives
        /// the shared folder. The base path must therefore end with a separator. The folder is
        /// created when missing; a failure is reported and the path is still returned.
        /// </summary>
        public static string GetTempDirectory(int intCommunicationID)
        {
            string strTempAtt = RelateFunctions.GetTempDirectory();
            if (intCommunicationID > 0)
                strTempAtt = strTempAtt + "TempAttachments\\" + intCommunicationID.ToString();
            else
                strTempAtt += "TempAttachments";
            if (Directory.Exists(strTempAtt))
                return strTempAtt;

            try
            {
                Directory.CreateDirectory(strTempAtt);
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Create Temporary Directory", ex.ToString());
            }
            return strTempAtt;
        }

        /// <summary>
        /// With boolSelfOnly true, only ParentControl itself is changed; otherwise each direct
        /// child is changed and then walked with false, so the whole subtree is covered. Controls
        /// with an empty Name or already disabled are skipped together with their children.
        /// Matching uses the exact runtime type name, so a subclass with a different name is not
        /// changed.
        /// </summary>
        private void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
        {
            int intCount = ParentControl.Controls.Count;
            int intControlCount;
            string strControlName;
            string strControlType;
            string strControlType1;
            // This path does not descend into ParentControl's children.
            if (boolSelfOnly)
            {
                strControlName = ParentControl.Name;
                if (strControlName != "")
                {
                    if (ParentControl.Enabled)
                    {
                        strControlType1 = ParentControl.GetType().Name;
                        if (strControlType1 == "RelateTextEdit")
                        {
                            Relate.Controls.RelateTextEdit txt = ParentControl as Relate.Controls.RelateTextEdit;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        if (strControlType1 == "RelateFloatEdit")
                        {
                            Relate.Controls.RelateFloatEdit txt = ParentControl as Relate.Controls.RelateFloatEdit;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        if (strControlType1 == "RelateIntegerEdit")
                        {
                            Relate.Controls.RelateIntegerEdit txt = ParentControl as Relate.Controls.RelateIntegerEdit;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        if (strControlType1 == "RelateDateEdit")
                        {
                            Relate.Controls.RelateDateEdit txt = ParentControl as Relate.Controls.RelateDateEdit;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        if (strControlType1 == "RelateSpinEdit")
                        {
                            Relate.Controls.RelateSpinEdit txt = ParentControl as Relate.Controls.RelateSpinEdit;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        if (strControlType1 == "AddressCollection")
                        {
                            Relate.Collection.AddressCollection txt = ParentControl as Relate.Collection.AddressCollection;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        if (strControlType1 == "CommunicationCollection")
                        {
                            Relate.Collection.CommunicationCollection txt = ParentControl as Relate.Collection.CommunicationCollection;
                            txt.ReadOnly = true;
                            ParentControl = txt;
                        }
                        // Rich text boxes also get the standard control background, so they look
                        // read-only as well as being read-only.
                        if (strControlType1 == "RichTextBox")
                        {
                            RichTextBox txt = ParentControl as RichTextBox;
                            txt.ReadOnly = true;
                            txt.BackColor = System.Drawing.SystemColors.Control;
                            ParentControl = txt;
                        }
                        // CheckedListBox has no ReadOnly property, so turning selection off and
                        // greying the background stands in for it.
                        if (strControlType1 == "CheckedListBox")
                        {
                            CheckedListBox chkList = ParentControl as CheckedListBox;
                            chkList.SelectionMode = System.Windows.Forms.SelectionMode.None;
                            chkList.BackColor = System.Drawing.SystemColors.Control;
                            ParentControl = chkList;
                        }
                        if (strControlType1 == "RelateComboBox")
                        {
                            Relate.Controls.RelateComboBox cbo = ParentControl as Relate.Controls.RelateComboBox;
                            cbo.ReadOnly = true;
                            ParentControl = cbo;
                        }
                        if (strControlType1 == "RelateLookUpCombo")
                        {
                            Relate.Controls.RelateLookUpCombo cbo = ParentControl as Relate.Controls.RelateLookUpCombo;
                            cbo.ReadOnly = true;
                            ParentControl = cbo;
                        }
                        if (strControlType1 == "RelateLabel")
                        {
                            Relate.Controls.RelateLabel cbo = ParentControl as Relate.Controls.RelateLabel;
                            cbo.ReadOnly = true;
                            ParentControl = cbo;
                        }
                        // Plain check boxes have no read-only mode, so they are disabled instead.
                        if (strControlType1 == "CheckBox")
                        {
                            CheckBox chkEdit = ParentControl as CheckBox;
                            chkEdit.Enabled = false;
                            ParentControl = chkEdit;
                        }
                        if (strControlType1 == "RelatePictureBox")
                        {
                            ParentControl.Enabled = false;
                        }  
                    }
                }
            }
            else
            {
                strControlType = "";
                // Goes through the direct children by index, and each enabled, named child is
                // changed before its own children are visited.
                for (intControlCount = 0; intControlCount < intCount; intControlCount++)
                {
                    Control ctrlMaster = ParentControl.Controls[intControlCount];
                    strControlName = ctrlMaster.Name;
                    if (strControlName != "")
                    {
                        if (ctrlMaster.Enabled)
                        {
                            strControlType = ctrlMaster.GetType().Name;
                            if (strControlType == "RelateTextEdit")
                            {
                                Relate.Controls.RelateTextEdit txt = ctrlMaster as Relate.Controls.RelateTextEdit;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "RelateFloatEdit")
                            {
                                Relate.Controls.RelateFloatEdit txt = ctrlMaster as Relate.Controls.RelateFloatEdit;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "RelateIntegerEdit")
                            {
                                Relate.Controls.RelateIntegerEdit txt = ctrlMaster as Relate.Controls.RelateIntegerEdit;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "RelateDateEdit")
                            {
                                Relate.Controls.RelateDateEdit txt = ctrlMaster as Relate.Controls.RelateDateEdit;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "RelateSpinEdit")
                            {
                                Relate.Controls.RelateSpinEdit txt = ctrlMaster as Relate.Controls.RelateSpinEdit;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "AddressCollection")
                            {
                                Relate.Collection.AddressCollection txt = ctrlMaster as Relate.Collection.AddressCollection;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "CommunicationCollection")
                            {
                                Relate.Collection.CommunicationCollection txt = ctrlMaster as Relate.Collection.CommunicationCollection;
                                txt.ReadOnly = true;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "RichTextBox")
                            {
                                RichTextBox txt = ctrlMaster as RichTextBox;
                                txt.ReadOnly = true;
                                txt.BackColor = System.Drawing.SystemColors.Control;
                                ctrlMaster = txt;
                            }
                            if (strControlType == "CheckedListBox")
                            {
                                CheckedListBox chkList = ctrlMaster as CheckedListBox;
                                chkList.SelectionMode = System.Windows.Forms.SelectionMode.None;
                                chkList.BackColor = System.Drawing.SystemColors.Control;
                                ctrlMaster = chkList;
                            }
                            if (strControlType == "RelateComboBox")
                            {
                                Relate.Controls.RelateComboBox cbo = ctrlMaster as Relate.Controls.RelateComboBox;
                                cbo.ReadOnly = true;
                                ctrlMaster = cbo;
                            }
                            if (strControlType == "RelateLookUpCombo")
                            {
                                Relate.Controls.RelateLookUpCombo cbo = ctrlMaster as Relate.Controls.RelateLookUpCombo;
                                cbo.ReadOnly = true;
                                ctrlMaster = cbo;
                            }
                            if (strControlType == "RelateLabel")
                            {
                                Relate.Controls.RelateLabel cbo = ctrlMaster as Relate.Controls.RelateLabel;
                                cbo.ReadOnly = true;
                                ctrlMaster = cbo;
                            }
                            if (strControlType == "CheckBox")
                            {
                                CheckBox chkEdit = ctrlMaster as CheckBox;
                                chkEdit.Enabled = false;
                                ctrlMaster = chkEdit;
                            }
                            if (strControlType == "RelatePictureBox")
                            {
                                ctrlMaster.Enabled = false;
                            }    
                            // Recursing after the type checks means even a just-disabled CheckBox
                            // or picture box still has its children visited.
                            MakeReadOnly(ctrlMaster, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as GetTempDirectory with an ID of 0: returns the shared TempAttachments folder,
        /// creating it when missing and reporting any failure.
        /// </summary>
        public static string GetTempDirectory()
        {
            string strTempAtt = RelateFunctions.GetTempDirectory();
            strTempAtt += "TempAttachments";
            if (Directory.Exists(strTempAtt))
                return strTempAtt;

            try
            {
                Directory.CreateDirectory(strTempAtt);
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Create Temporary Directory", ex.ToString());
            }
            return strTempAtt;
        }
        #endregion UserDefined  Functions
    }
}
