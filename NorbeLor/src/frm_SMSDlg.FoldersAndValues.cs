/*
 * Builds the dialog's folder tree and keeps it in step with the client, supplier or job chosen,
 * and fills the dialog's controls from a loaded communication record. The client, supplier and job
 * text-changed handlers resolve an ID into objCommData, then call PopulateTreeView, which fetches
 * a folder table through VelroZo.FolderInfo and builds the tree with CreateDefaultFolderTree and
 * the recursive AddChildNodes. PopulateData loads the record and calls SetValueToControls, which
 * picks an index-on mode and repeats the same build-and-select pattern, falling back first to a
 * default folder and then to the root node named "0". Check-box states and a panel width are saved
 * as strings under per-user registry keys through paired Set and Get helpers. The form-level flags
 * boolChanged and boolFolderChanged record whether the user has made unsaved edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using RelateControls;
using VelroZo;
using Relate.Collection;
using System.Net.Mail;
using System.Text;
using DevExpress.XtraBars;

namespace NorbeLor
{
    public partial class frm_SMSDlg : frm_Master
    {
        #region Generic Methods
        // to populate the folder tree view
        private string PopulateTreeView(string strRefType)
        {
            // A new folder object is created on every call, using the shared connection string;
            // nothing is cached between calls.
            VelroZo.FolderInfo objFolderData = new VelroZo.FolderInfo();
            objFolderData.ConnStr = RelateVariables.ConnectionString;

            // Only the exact strings "Client" and "Supplier" load a tree; any other value leaves
            // the tree as it was, and the method still returns the current folder ID.
            if (strRefType == "Client")
            {
                dtClientStructure = new DataTable();
                // The third argument is 0 when show-all is ticked and RelateVariables.DeptID
                // otherwise; that argument is how the department reaches the folder fetch.
                if (chk_ShowAllFolders.Checked)
                    dtClientStructure = objFolderData.FetchClientFolderInfo(objCommData.ClientID, "Client", 0);
                else
                    dtClientStructure = objFolderData.FetchClientFolderInfo(objCommData.ClientID, "Client", RelateVariables.DeptID);

                CreateDefaultFolderTree(tvw_Generic, dtClientStructure);
                // With no client chosen (ID 0) the tree is still built but disabled, so no folder
                // can be picked.
                if (objCommData.ClientID == 0)
                    tvw_Generic.Enabled = false;
                else
                    tvw_Generic.Enabled = true;
            }
            if (strRefType == "Supplier")
            {
                dtSupplierStructure = new DataTable();
                if (chk_ShowAllFolders.Checked)
                    dtSupplierStructure = objFolderData.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", 0);
                else
                    dtSupplierStructure = objFolderData.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", RelateVariables.DeptID);

                CreateDefaultFolderTree(tvw_Generic, dtSupplierStructure);
                // Unlike the client branch, the supplier branch also shows or hides the folder
                // footer panel together with the tree.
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

            // Callers match the returned text against node Names, where "0" is the root node. If
            // the conversion throws, "0" is returned, and callers then fall back to the default
            // folder.
            string strReturnValue = "";
            try
            {
                strReturnValue = Convert.ToString(objCommData.FolderID);
            }
            catch
            {
                strReturnValue = "0";
            }

            return strReturnValue;
        }

        // to create filing tne structure from the datatable
        private void CreateDefaultFolderTree(TreeView treeView, DataTable dtFolderStructure)
        {
            // Clearing the tree first makes every call a full rebuild from the table passed in.
            treeView.Nodes.Clear();

            // The root has empty text and Name "0", and every top-level folder sits under it.
            // AddChildNodes starts at parent ID 0 to match, and callers find this node with
            // Nodes.Find("0").
            TreeNode tnRoot = new TreeNode("");
            tnRoot.Name = "0";
            // BeginUpdate pairs with the EndUpdate at the end, so the tree is not redrawn for each
            // added node or during the expand or collapse.
            treeView.BeginUpdate();

            AddChildNodes(tnRoot, 0, dtFolderStructure);
            treeView.Nodes.Add(tnRoot);


            // The selection is read before ExpandAll or CollapseAll and set back afterwards, so
            // the chosen node stays selected and in view.
            TreeNode tnSelectedNode = treeView.SelectedNode;
            if (chk_ExpandAllFolders.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                treeView.ExpandAll();
                if (tnSelectedNode != null)
                {
                    treeView.SelectedNode = tnSelectedNode;
                    treeView.SelectedNode.EnsureVisible();
                }
            }
            else
            {
                treeView.CollapseAll();
                // In the collapsed case, with nothing selected, the root is selected and expanded
                // so the top-level folders stay visible. The expanded case needs no such default.
                if (tnSelectedNode == null)
                    treeView.SelectedNode = tnRoot;
                else
                    treeView.SelectedNode = tnSelectedNode;

                treeView.SelectedNode.Expand();
                treeView.SelectedNode.EnsureVisible();
            }

            treeView.EndUpdate();
        }

        // adds child  nodes in a paret node
        void AddChildNodes(TreeNode tnRoot, int parentId, DataTable dtClientFolderStructure)
        {
            // DataTable.Select with this filter returns the rows whose ParentFolderID equals
            // parentId; for example, parentId 12 gives the expression "ParentFolderID=12".
            DataRow[] rows = dtClientFolderStructure.Select("ParentFolderID=" + parentId);

            for (int i = 0; i < rows.Length; i++)
            {
                DataRow dr = rows[i];
                // The node text is FolderDesc, and the node Name holds FolderID as a string.
                // Callers rely on that Name to locate a folder with Nodes.Find.
                TreeNode tn = new TreeNode(dr["FolderDesc"].ToString());
                tn.Name = Convert.ToInt32(dr["FolderID"]).ToString();
                tnRoot.Nodes.Add(tn);

                // The tree is built depth-first: a folder with FolderID 5 gets every row with
                // ParentFolderID=5 beneath it before its next sibling is added. Rows whose parent
                // is absent from the table are never reached, and the parent IDs in the table must
                // not form a cycle.
                AddChildNodes(tn, Convert.ToInt32(dr["FolderID"]), dtClientFolderStructure);
            }
        }

        // to set check state values in registry
        private void SetShowAllFolderStatusInRegistry(string strFieldName, string strCheckStatus)
        {
            // CreateSubKey opens the key under the current user's hive, creating it if it is
            // absent, so the first save works for a new user; the value is written as a string.
            Microsoft.Win32.RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey OpenKey = RKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\CheckStatusSMS");
            OpenKey.SetValue(strFieldName, strCheckStatus);

            RKey.Close();
        }

        // to set check state values in registry
        private void SetExpandAllCommInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser;
            // Same pattern as the show-all setter, but under its own subkey, so the expand-all
            // state is stored apart from the show-all state.
            Microsoft.Win32.RegistryKey OpenKey = RKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\CheckExpandAllBrwNew");
            OpenKey.SetValue(strFieldName, strCheckStatus);

            RKey.Close();
        }

        // to get check state values from the registry
        private string GetExpandAllCommInRegistry(string strFieldName)
        {
            // Returns "" when either the key or the value is missing, so callers must treat an
            // empty string as "nothing saved yet".
            string strReturnValue = "";

            Microsoft.Win32.RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser;
            // Unlike CreateSubKey, OpenSubKey returns null for a missing key and does not create
            // it; the null check below relies on that.
            Microsoft.Win32.RegistryKey Okey = RKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\CheckExpandAllBrwNew");

            if (Okey != null)
            {
                // GetValue is read twice, once for the null test and once for the text.
                if (Okey.GetValue(strFieldName) == null)
                {
                    strReturnValue = "";
                }
                else
                {
                    strReturnValue = Okey.GetValue(strFieldName).ToString();
                }
            }
            RKey.Close();

            return strReturnValue;
        }

        /// <summary>
        /// Applies only when the registration type is "Architects". It moves the job row above the
        /// client row and loads every job into cmb_Job with no client filter. It also locks the
        /// client combo and rdg_Indexon, so that cmb_Job_TextChanged fills the client from the
        /// chosen job.
        /// </summary>
        private void ChangeClientJobLocation()
        {
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                // These fixed points swap the vertical order of the two rows: the job row now sits
                // at y 95 to 99 and the client row at y 117 to 120.
                lbl_Job.Location = new Point(8, 99);
                cmb_Job.Location = new Point(80, 95);
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
                lbl_Client.Location = new Point(8, 120);
                cmb_Client.Location = new Point(80, 117);
                lbl_Client.ReadOnly = true;
                cmb_Client.ReadOnly = true;
                rdg_Indexon.Enabled = false;

                btn_ClientInfo.Visible = false;
            }
        }

        /// <summary>
        /// Reads back what SetShowAllFolderStatusInRegistry stored under the same subkey; "" means
        /// nothing was saved.
        /// </summary>
        private string GetShowAllFolderStatusInRegistry(string strFieldName)
        {
            string strReturnValue = "";

            Microsoft.Win32.RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey Okey = RKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\CheckStatusSMS");

            if (Okey != null)
            {
                if (Okey.GetValue(strFieldName) == null)
                {
                    strReturnValue = "";
                }
                else
                {
                    strReturnValue = Okey.GetValue(strFieldName).ToString();
                }
            }
            RKey.Close();

            return strReturnValue;
        }

        // to store the folder panel width in the registry
        private void SetFolderPanelWidthInRegistry(string strFieldName, string strCheckStatus)
        {
            // The width arrives as a string in strCheckStatus and is stored without conversion.
            Microsoft.Win32.RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey OpenKey = RKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\SplitterSMSDlg");
            OpenKey.SetValue(strFieldName, strCheckStatus);

            RKey.Close();
        }

        // to get the folder panel width from the registry
        private string GetFolderPanelWidthInRegistry(string strFieldName)
        {
            // Returns "" when no width has been saved; callers must parse the string themselves.
            string strReturnValue = "";

            Microsoft.Win32.RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey Okey = RKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\SplitterSMSDlg");

            if (Okey != null)
            {
                if (Okey.GetValue(strFieldName) == null)
                {
                    strReturnValue = "";
                }
                else
                {
                    strReturnValue = Okey.GetValue(strFieldName).ToString();
                }
            }
            RKey.Close();

            return strReturnValue;
        }

        #endregion Generic Methods

        #region GetValueFromControls

        //A client was selected from the list
        private void cmb_Client_TextChanged(object sender, EventArgs e)
        {
            // Returns at once while the form-level boolReturn is true, or when the combo is
            // read-only, as SetValueToControls makes it for mail merges and
            // ChangeClientJobLocation makes it for Architects. In those cases boolChanged is not
            // set.
            if (boolReturn) return;
            if (cmb_Client.ReadOnly) return;

            string strClientName = cmb_Client.Text.Trim();
            if (strClientName.Length > 0)
            {
                // GetClientID resolves the typed text to an ID. A result of 0 or below counts as
                // no match and takes the else branch, which clears the job and disables the folder
                // controls.
                objCommData.ClientID = GetClientID(strClientName);
                if (objCommData.ClientID > 0)
                {
                    cmb_Contact.Text = RelateFunctions.GetString("Client", "Contact1", objCommData.ClientID, "ID").Trim().Trim();

                    tbn_Communication.Enabled = true;   //Activate Folder Tree View

                    if (strMode == "Add")
                    {
                        if (txt_To.Text.Trim().Length < 1)
                        {
                        }
                        if (txt_CallNo.Text.Trim().Length < 1)
                        {
                        }
                    }
                    // When IsClient is true, the job list is loaded filtered by this client's ID.
                    // The first job is picked only outside View mode and only when the job text is
                    // empty, so an existing job entry is kept.
                    if (IsClient(strClientName))  //If the Code exists for a client, then Job is used
                    {
                        RelateFunctions.MakeEnabled(cmb_Job, true);
                        bool blnJobLoaded = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                        if (blnJobLoaded && strMode != "View" && cmb_Job.Text.Length == 0)
                            cmb_Job.ItemIndex = 0;
                    }
                    else
                    {
                        cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        lbl_Job.ReadOnly = true;
                    }

                    // UseCommFolders must equal the string "Yes"; any other value skips the folder
                    // tree entirely.
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        string strSelPath = PopulateTreeView("Client");
                        // A "0" here means the record has no folder yet, so the configured default
                        // client folder is tried instead. If that value fails to convert, the root
                        // "0" is used.
                        if (strSelPath == "0")
                        {
                            try
                            {
                                strSelPath = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strSelPath = "0";
                            }
                        }
                        TreeNode[] treeNode;
                        // Find with searchAllChildren true searches the whole tree by node Name.
                        // When the ID is absent, nothing is selected and the tree keeps the
                        // enabled state PopulateTreeView gave it.
                        treeNode = tvw_Generic.Nodes.Find(strSelPath, true);
                        if (treeNode.Length > 0)
                        {
                            tvw_Generic.SelectedNode = treeNode[0];
                            // Selecting the root hides the footer. Any other node shows its
                            // FullPath: with the empty root text and the default separator,
                            // "Letters" under "Sales" gives "\Sales\Letters".
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                pnl_FolderFooter.Visible = true;
                                lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                            tvw_Generic.Enabled = true;
                        }
                    }
                }
                else
                {
                    tvw_Generic.Enabled = false;
                    pnl_FolderFooter.Visible = false;

                    cmb_Job.Text = "";
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    lbl_Job.ReadOnly = true;

                    tbn_Communication.Enabled = false;   //De-Activate Folder Tree View
                }
            }
            else
            {
                tvw_Generic.Enabled = false;
                pnl_FolderFooter.Visible = false;
                cmb_Job.Text = "";
                RelateFunctions.MakeReadOnly(cmb_Job, true);
                lbl_Job.ReadOnly = true;

                tbn_Communication.Enabled = false;   //De-Activate Folder Tree View
            }
            // Every path that gets past the two early returns sets boolChanged, including the path
            // for empty text.
            boolChanged = true;
        }

        //choosing supplier ID to create folder structure
        private int GetSupplierID(string strComboValue)
        {
            // Splits combo text of the form "Name [Code]" at the last pair of brackets and passes
            // the name and code to objCommData.GetSupplierIDByCodeAndName. Without a usable pair,
            // the whole text becomes the name and the code stays "". Empty text returns 0 without
            // any lookup.
            int intSupplierID = 0;
            string strCode = "";
            string strName = "";
            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int intSquareBracketL = strComboValue.LastIndexOf("[");
                int intSquareBracketR = strComboValue.LastIndexOf("]");
                // Because both tests use > 0, a "[" at index 0, as in "[X] Name", is never read as
                // a code.
                if (intSquareBracketL > 0 && intSquareBracketR > 0)
                {
                    if (intSquareBracketR > intSquareBracketL)
                    {
                        // The length R-L-1 keeps only the characters strictly between the
                        // brackets. For "North Depot [ND1]", L is 12 and R is 16, so 3 characters
                        // from index 13 give "ND1", and the name is "North Depot".
                        strCode = strComboValue.Substring(intSquareBracketL + 1, intSquareBracketR - intSquareBracketL - 1);
                        strName = strComboValue.Substring(0, intSquareBracketL);
                        strName = strName.Trim();
                    }
                    else
                        strName = strComboValue;  //Supplier Name containing '[' and ']'
                }
                else
                    strName = strComboValue;                    //No ID as [Code]

                intSupplierID = objCommData.GetSupplierIDByCodeAndName(strName, strCode);
            }
            return intSupplierID;
        }

        //choosing supplier name to create folder structure

        private void cmb_Supplier_TextChanged(object sender, EventArgs e)
        {
            // Unlike the client handler, there is no boolReturn or read-only check here, and
            // boolChanged is set before any lookup whenever the mode is not View.
            if (strMode != "View") boolChanged = true;

            string strSupplierName = cmb_Supplier.Text.Trim();
            if (strSupplierName.Length > 0)
            {
                objCommData.SupplierID = GetSupplierID(cmb_Supplier.Text.Trim());
                // In Add mode only, an empty To box is filled from the supplier name and an empty
                // call-number box from the supplier's Mobile1 field. Text the user has already
                // typed is kept.
                if (strMode == "Add") //fill to and callno from client/supplier
                {
                    if (objCommData.SupplierID > 0)
                    {
                        if (txt_To.Text.Trim().Length < 1)
                            txt_To.Text = objCommData.GetSupplierName();
                        if (txt_CallNo.Text.Trim().Length < 1)
                            txt_CallNo.Text = RelateFunctions.GetString("Supplier", "Mobile1", objCommData.SupplierID, "ID");
                    }
                }
                
                if (objCommData.SupplierID > 0)
                {
                    cmb_Contact.Text = RelateFunctions.GetString("Supplier", "Contact1", objCommData.SupplierID, "ID").Trim();
                }

                if (RelateSettings.UseCommFolders == "Yes")
                {
                    // Same folder choice as the client handler, but with DefSupplierFolderID as
                    // the fallback when the record has no folder.
                    string strSelPath = PopulateTreeView("Supplier");
                    if (strSelPath == "0")
                    {
                        try
                        {
                            strSelPath = Convert.ToString(RelateVariables.DefSupplierFolderID);
                        }
                        catch
                        {
                            strSelPath = "0";
                        }
                    }
                    TreeNode[] treeNode;
                    treeNode = tvw_Generic.Nodes.Find(strSelPath, true);
                    if (treeNode.Length > 0)
                    {
                        tvw_Generic.SelectedNode = treeNode[0];
                        if (tvw_Generic.SelectedNode.Name == "0")
                        {
                            pnl_FolderFooter.Visible = false;
                        }
                        else
                        {
                            pnl_FolderFooter.Visible = true;
                            lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                        }
                        tvw_Generic.Enabled = true;
                    }
                }
                else
                {
                    // With folders switched off, the tree is disabled and the footer hidden; the
                    // client handler leaves both unchanged in that case.
                    tvw_Generic.Enabled = false;
                    pnl_FolderFooter.Visible = false;
                }
            }
            else
            {
                tvw_Generic.Enabled = false;
                pnl_FolderFooter.Visible = false;
            }
            // tbn_Communication ends up disabled on every path through this handler, whether or
            // not a supplier was found.
            tbn_Communication.Enabled = false; //De-Activate Folder Tree View
        }

        //To set the Job ID from combo box data
        private void cmb_Job_TextChanged(object sender, EventArgs e)
        {
            if (strMode != "View") boolChanged = true;

            if (strMode == "Add") //fill to and callno from Job
            {
                if (cmb_Job.Text.Length > 0 && objCommData.ClientID > 0)
                {
                    // GetJobCodeDescID looks the job up by its combo text within the current
                    // client. With empty text or no client (ID 0), JobID is reset to 0. Outside
                    // Add mode, JobID is not changed here.
                    objCommData.JobID = RelateFunctions.GetJobCodeDescID(cmb_Job.Text.Trim(), objCommData.ClientID);
                    if (objCommData.JobID > 0)
                    {
                        if (txt_To.Text.Trim().Length < 1)
                        {
                        }
                        if (txt_CallNo.Text.Trim().Length < 1)
                        {
                        }
                        if (txt_CallNo.Text.Trim().Length < 1)
                        {
                        }
                    }
                }
                else
                    objCommData.JobID = 0;
            }

            // In the Architects layout, the client follows the job. The code is cut from the job
            // text, mapped to a job ID and then to its ClientID, and the client combo shows that
            // client's name with code. The client combo is read-only in this layout, so
            // cmb_Client_TextChanged returns at once for it.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                string strCode = "";
                int intJobID = 0;
                int intClientID = 0;

                if (cmb_Job.Text.Trim() != "")
                {
                    strCode = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
                    intJobID = RelateFunctions.GetID("Job", "Code", strCode);
                    intClientID = RelateFunctions.GetClientID("Job", "ClientID", intJobID);
                    cmb_Client.Text = cmb_Client.Text = GetClientNameCode(intClientID).Trim();
                }
            }
        }

        #endregion GetValueFromControls

        #region SetValueToControls

        //Method to fill controls
        private bool PopulateData(int i_UniqueID)
        {
            // Sets the record ID, then picks the loader. A mail-merge fetch is used when the
            // record has a merge type, the dialog type is neither "Staff" nor "All
            // Communications", and intTypeID is positive; otherwise FetchData runs. Controls are
            // filled only when the load succeeds.
            objCommData.ID = i_UniqueID;
            strMailMargeType = objCommData.GetMailMargeType(objCommData.ID);
            // This local variable shadows the form-level boolReturn that cmb_Client_TextChanged
            // checks, so assigning it here has no effect on that guard.
            bool boolReturn = false;

            if (strMailMargeType.Length > 0 && strType != "Staff" && strType != "All Communications" && intTypeID > 0)
                boolReturn = objCommData.FetchDataMailMerge(strMailMargeType, intTypeID);
            else
                boolReturn = objCommData.FetchData();

            if (boolReturn)
            {
                SetValueToControls();

                // to set read only when editing a sent message
                if (strMode == "Edit" && objCommData.Status == "Sent")
                {
                    // In Edit mode, a sent message keeps its text, recipient, numbers and staff
                    // fixed; all other fields stay editable.
                    red_Message.ReadOnly = true;
                    txt_To.ReadOnly = true;
                    txt_CallbackNo.ReadOnly = true;
                    txt_CallNo.ReadOnly = true;
                    cmb_Staff.ReadOnly = true;
                    lbl_Staff.ReadOnly = true;
                    lbl_To.ReadOnly = true;
                }
                // In View mode, RelateFunctions.MakeReadOnly is applied to the whole form.
                if (strMode == "View")
                    RelateFunctions.MakeReadOnly(this, false);

                // MakeRead is called with "Y" and the current StaffId after every successful load,
                // in any mode.
                objCommData.MakeRead("Y", StaffId);
                return true;
            }
            else
            {
                // On failure, the error text held in objCommData is shown and false is returned,
                // with no controls changed.
                RelateMessage.ShowException("Open a Communications", objCommData.ErrorMsg);
                return false;
            }
        }

        // method called to redesign dialogue box enabling or disabling buttons
        // based on add edit and view forms
        private void RedesignDialog()
        {
            // Send is offered in Add and Forward modes; otherwise only a Draft keeps it. For any
            // other status it is both disabled and given Visibility Never, which hides it from the
            // bar.
            this.SuspendLayout();
            if (strMode == "Add" || strMode == "Forward") //choose send button for add mode
            {
                tbn_Send.Enabled = true;
                tbn_Send.Visibility = BarItemVisibility.Always;
            }
            else
            {
                if (objCommData.Status == "Draft")
                {
                    tbn_Send.Enabled = true;
                    tbn_Send.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    tbn_Send.Enabled = false;
                    tbn_Send.Visibility = BarItemVisibility.Never;
                }
            }
            this.ResumeLayout();
        }

        //method to set values to the client controls
        private void SetValueToControls()
        {
            // Must run after objCommData has been loaded, as PopulateData does. It ends by
            // clearing boolChanged and boolFolderChanged, so the control events it raises while
            // filling fields do not leave the form marked as edited.
            txt_To.Text = objCommData.ToAddress;
            red_Message.Text = objCommData.BodyText;

            string strCall = "";
            // For a record whose address starts with "Undisclosed-Recipient", the call number
            // comes from the mail-merge address lookup when that returns text, and from CallNumber
            // otherwise.
            if (objCommData.ToAddress.StartsWith("Undisclosed-Recipient"))
            {
                strCall = objCommData.FetchMailMergeAddressID(intUniqueID, intTypeID, strType, RelateVariables.ConnectionString);
                if (strCall.Length > 0) 
                    txt_CallNo.Text = strCall.Trim(); 
                else 
                    txt_CallNo.Text = objCommData.CallNumber;
            }
            else 
                txt_CallNo.Text = objCommData.CallNumber;

            txt_CallbackNo.Text = objCommData.CallBackNumber;
            // IndexOf returns -1 when the stored priority is not in the list, which leaves no item
            // selected.
            cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf(objCommData.Priority.Trim());
            // A CampaignID of -1 or below means no campaign; 0 still counts as a campaign here.
            if (objCommData.CampaignID > -1)
                cmb_Campaign.Text = objCommData.CampaignName;
            else
                cmb_Campaign.Text = "";

            cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);

            // An AssignToID of 0 or below leaves the assign-to combo empty.
            if (objCommData.AssignToID > 0)
                cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.AssignToID);
            else
                cmb_AssnToStaff.Text = "";

            txt_CampaignValue.dblValue = objCommData.CampaignValue;
            cmb_Stage.Text = objCommData.Stage;
            cmb_Weighting.Text = objCommData.Weighting;
            RefreshServiceList(objCommData.Interest);
            cmb_Contact.Text = objCommData.Contact;
            cmb_CallType.Text = objCommData.CallType;

            cmb_CommStatus.Text = objCommData.CommStatus;
            // Both branches enable the end date and time. A Completed record shows EndDate in the
            // date box; any other status shows FollowupDate there instead. EndTime is used in both
            // cases.
            if (objCommData.CommStatus == "Completed")
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                cmb_EndDate.Date = objCommData.EndDate;
                cmb_EndTime.Text = objCommData.EndTime.ToString();
            }
            else
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                cmb_EndDate.Date = objCommData.FollowupDate;
                cmb_EndTime.Text = objCommData.EndTime.ToString();
            }

            string strClientType;
            // Mail merges over clients, prospects and contacts, or over jobs, show the
            // placeholders "Multiple Clients" or "Multiple Jobs" and lock the client, job and
            // rdg_Indexon controls. strIndexOn is left as it was and still goes through the checks
            // below.
            if (strMailMargeType == "Client/Prospects/Contacts" || strMailMargeType == "Job")
            {
                rdg_Indexon.SelectedIndex = 0;
                cmb_Client.Text = "Multiple Clients";

                if (strMailMargeType == "Job")
                    cmb_Job.Text = "Multiple Jobs";
                else
                    cmb_Job.Text = "";

                RelateFunctions.MakeReadOnly(cmb_Client, true);
                rdg_Indexon.Enabled = false;

                lbl_Client.ReadOnly = true;

                RelateFunctions.MakeReadOnly(cmb_Job, true);
                lbl_Job.ReadOnly = true;
            }
            else
            {
                // Otherwise the mode comes from the client's ClientType when a client is set and
                // that type is not empty. With no client, either a supplier ID or a "Supplier"
                // merge type gives "Supplier".
                if (objCommData.ClientID > 0)
                {
                    strClientType = RelateFunctions.GetString("Client", "ClientType", objCommData.ClientID).Trim();
                    if (strClientType != "")
                    {
                        strIndexOn = strClientType;
                    }
                }
                else
                {
                    if (objCommData.SupplierID > 0)
                    {
                        strIndexOn = "Supplier";
                    }
                    if (strMailMargeType == "Supplier")
                    {
                        strIndexOn = "Supplier";
                    }
                }
            }

            // An empty strIndexOn defaults to "Client". The radio index is 0 for Client, 1 for
            // Contact, 2 for Prospect and 3 for Supplier. Any other ClientType leaves rdg_Indexon
            // unchanged and matches none of the branches below, so no combo or folder is filled.
            if (strIndexOn == "")
                strIndexOn = "Client";

            if (strIndexOn == "Client")
                rdg_Indexon.SelectedIndex = 0;
            else if (strIndexOn == "Contact")
                rdg_Indexon.SelectedIndex = 1;
            else if (strIndexOn == "Prospect")
                rdg_Indexon.SelectedIndex = 2;
            else if (strIndexOn == "Supplier")
                rdg_Indexon.SelectedIndex = 3;

            if (strIndexOn == "Client")
            {
                if (objCommData.ClientID > 0)
                {
                    cmb_Client.Text = objCommData.ClientNameWithCode;
                    // Uses the same IsClient rule as the client handler. The job combo is enabled
                    // only when the dialog type is not "Job", but the job list is loaded and the
                    // stored JobID is shown either way.
                    if (IsClient(objCommData.ClientNameWithCode))  //If the code exists for a client, then Job is used
                    {
                        if (strType != "Job")
                        {
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                        }
                        RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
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

                    tbn_Communication.Enabled = true;   //Activate Folder Tree View

                    #region Folders

                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        VelroZo.FolderInfo objFolderData = new VelroZo.FolderInfo();
                        objFolderData.ConnStr = RelateVariables.ConnectionString;

                        dtClientStructure = new DataTable();

                        // Folder selection goes in three steps: the record's own folder first; if
                        // that is not in the tree, the default client folder; if that is missing
                        // too, the root "0". Landing on the root disables the tree and hides the
                        // footer.
                        string strSelPath = PopulateTreeView("Client");

                        TreeNode[] treeNode;
                        treeNode = tvw_Generic.Nodes.Find(strSelPath, true);
                        if (treeNode.Length > 0)
                        {
                            tvw_Generic.Enabled = true;
                            tvw_Generic.SelectedNode = treeNode[0];
                        }
                        else
                        {
                            string strDefPath = "";
                            try
                            {
                                strDefPath = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strDefPath = "0";
                            }
                            // When the default folder is not in the loaded tree, the root
                            // (unfiled) is used instead.
                            treeNode = tvw_Generic.Nodes.Find(strDefPath, true);
                            // The root built by CreateDefaultFolderTree always has Name "0", so
                            // this second Find returns it and treeNode[0] below exists.
                            if (treeNode.Length == 0)
                            {
                                strDefPath = "0";
                                treeNode = tvw_Generic.Nodes.Find(strDefPath, true);
                            }
                            tvw_Generic.SelectedNode = treeNode[0];
                            if (strDefPath == "0")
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

                    #endregion Folders

                    // A non-empty stored contact replaces whatever the client-type lookup or the
                    // combo events put in cmb_Contact.
                    if (objCommData.Contact.Length > 0)
                        cmb_Contact.Text = objCommData.Contact;
                }
                else
                {
                    // With no client ID, the client and job are cleared and the job combo is
                    // locked, while the folder tree is left as it was.
                    cmb_Client.Text = "";
                    cmb_Job.Text = "";
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    lbl_Job.ReadOnly = true;

                    tbn_Communication.Enabled = false;   //De-Activate Folder Tree View
                }
            }

            else if (strIndexOn == "Supplier")
            {
                if (objCommData.SupplierID > 0)
                {
                    // The supplier combo shows the stored supplier as name with code, the format
                    // that GetSupplierID parses back.
                    cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();

                    #region Folders

                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // Same three-step folder choice as the client branch, with
                        // DefSupplierFolderID as the fallback.
                        string strSelPath = PopulateTreeView("Supplier");

                        TreeNode[] treeNode;
                        treeNode = tvw_Generic.Nodes.Find(strSelPath, true);
                        if (treeNode.Length > 0)
                        {
                            tvw_Generic.Enabled = true;
                            tvw_Generic.SelectedNode = treeNode[0];
                        }
                        else
                        {
                            string strDefPath = "";
                            try
                            {
                                strDefPath = Convert.ToString(RelateVariables.DefSupplierFolderID);
                            }
                            catch
                            {
                                strDefPath = "0";
                            }
                            treeNode = tvw_Generic.Nodes.Find(strDefPath, true);
                            if (treeNode.Length == 0)
                            {
                                strDefPath = "0";
                                treeNode = tvw_Generic.Nodes.Find(strDefPath, true);
                            }
                            tvw_Generic.SelectedNode = treeNode[0];
                            if (strDefPath == "0")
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
                    #endregion Folders

                    if (objCommData.Contact.Length > 0)
                        cmb_Contact.Text = objCommData.Contact;
                }
                else
                    cmb_Supplier.Text = "";

                // The toolbar item is disabled for suppliers whether or not one is set, just as in
                // cmb_Supplier_TextChanged.
                tbn_Communication.Enabled = false;   //De-Activate Folder Tree View
            }

            else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                if (objCommData.ClientID > 0)
                {
                    // The description is fetched with an empty code column. For a Prospect when
                    // PostProspectWIP is "Yes", the text is cut back to its description part and
                    // that client's jobs become selectable.
                    cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", objCommData.ClientID);
                    if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
                    {
                        cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text);
                        RelateFunctions.MakeEnabled(cmb_Job, true);
                        RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                        if (objCommData.JobID > 0)
                            cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                        else
                            cmb_Job.Text = "";
                    }

                    tbn_Communication.Enabled = true;   //Activate Folder Tree View

                    #region Folders
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // Contacts and prospects are stored under a client ID, so they use the
                        // client folder tree and DefClientFolderID as the fallback.
                        string strSelPath = PopulateTreeView("Client");

                        TreeNode[] treeNode;
                        treeNode = tvw_Generic.Nodes.Find(strSelPath, true);
                        if (treeNode.Length > 0)
                        {
                            tvw_Generic.Enabled = true;
                            tvw_Generic.SelectedNode = treeNode[0];
                        }
                        else
                        {
                            string strDefPath = "";
                            try
                            {
                                strDefPath = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strDefPath = "0";
                            }
                            treeNode = tvw_Generic.Nodes.Find(strDefPath, true);
                            if (treeNode.Length == 0)
                            {
                                strDefPath = "0";
                                treeNode = tvw_Generic.Nodes.Find(strDefPath, true);
                            }
                            tvw_Generic.SelectedNode = treeNode[0];
                            if (strDefPath == "0")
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
                    #endregion Folders

                    // A non-empty stored contact replaces the contact set earlier in this method.
                    if (objCommData.Contact.Length > 0)
                        cmb_Contact.Text = objCommData.Contact;
                }
                else
                {
                    // With no client ID, the contact or prospect combo is cleared and the folder
                    // tree is left as it was.
                    cmb_ContactProspect.Text = "";
                    tbn_Communication.Enabled = false;   //De-Activate Folder Tree View
                }
            }
            boolChanged = false;
            boolFolderChanged = false;
        }

        //To refresh selected interests (service ticks) after inserting or updating events
        private void RefreshServiceList(string strServicesPos)
        {
            // Reloads every Service description into the checked list, unticks all items, then
            // ticks items from the comma-separated ID list. For example, "3, 7," splits into "3",
            // " 7" and "": the empty part is skipped, and IDs 3 and 7 are each looked up by
            // description.
            RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");
            string strservice = "";
            string[] strLine = null;
            char[] charD = { ',' };
            int i;

            //Uncheck all ceckbuttons
            for (i = 0; i <= cbx_Interests.Items.Count - 1; i++)
            {
                cbx_Interests.SetItemCheckState(i, CheckState.Unchecked);
            }
            strLine = strServicesPos.Split(charD);
            foreach (string word in strLine)
            {
                if (word.ToString().Trim().Length > 0)
                {
                    // Convert.ToInt32 throws on any part that is not a number, so the list may
                    // hold only integer IDs and commas. Every item whose Value equals the found
                    // description is ticked, so duplicate descriptions tick every match.
                    strservice = RelateFunctions.GetString("Service", "Description", Convert.ToInt32(word.ToString().Trim()));
                    if (strservice.Trim() != "")
                    {
                        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in cbx_Interests.Items)
                        {
                            if (item.Value.Equals(strservice))
                            {
                                item.CheckState = System.Windows.Forms.CheckState.Checked;
                            }
                        }
                    }
                }
            }
        }

        //when a staff is chosen to set the default call type
        private void cmb_Staff_TextChanged(object sender, EventArgs e)
        {
            // In Add mode the chosen staff member becomes objCommData.StaffID. In every mode,
            // non-empty staff text passes its ID to SetDefaultCallType. SetValueToControls sets
            // cmb_CallType after cmb_Staff, so the stored call type is applied last.
            if (strMode == "Add")
            {
                if (strMode != "View") boolChanged = true;

                if (cmb_Staff.Text.Trim().Length > 0)
                {
                    objCommData.StaffID = RelateFunctions.GetCodeDescID("Staff", "Code", "Name", cmb_Staff.Text.Trim());
                }
            }

            if (cmb_Staff.Text.Trim().Length > 0)
            {
                int intStaffSelected = RelateFunctions.GetCodeDescID("Staff", "Code", "Name", cmb_Staff.Text.Trim());
                SetDefaultCallType(intStaffSelected);
            }
        }
        #endregion SetValueToControls

        private void cmb_EndDate_TextChanged(object sender, EventArgs e)
        {
            // Any date change outside View mode marks the form as edited.
            if (strMode != "View") boolChanged = true;
        }

        private void chk_ExpandAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            // Keeps the current selection across ExpandAll or CollapseAll. When collapsing, the
            // selected node is expanded so its children stay visible. Unlike
            // CreateDefaultFolderTree, the root is not selected when nothing is selected, and the
            // new state is not written to the registry here.
            TreeNode tnSelectedNode = tvw_Generic.SelectedNode;
            if (chk_ExpandAllFolders.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.ExpandAll();
                if (tnSelectedNode != null)
                {
                    tvw_Generic.SelectedNode = tnSelectedNode;
                    tvw_Generic.SelectedNode.EnsureVisible();
                }
                tvw_Generic.EndUpdate();
            }
            else
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.CollapseAll();
                if (tnSelectedNode != null)
                {
                    tvw_Generic.SelectedNode = tnSelectedNode;
                    tvw_Generic.SelectedNode.Expand();
                }
                tvw_Generic.EndUpdate();
            }
        }
    }
}
