/*
 * Lays out the communication note dialog's party fields and its folder tree. When the index-on
 * radio group changes, rdg_Indexon_SelectedIndexChanged hides every party field through
 * ControlVisible. It then shows and places the fields for client, contact, prospect or supplier,
 * and calls ResizeForm to stretch them to the panel width. When comm folders are on, it calls
 * PopulateTreeView, which fetches a folder table and rebuilds tvw_Generic through
 * CreateDefaultFolderTree and the recursive AddChildNodes; the folder id it returns, or a default,
 * picks the selected node and the footer text. Three pairs of helpers write and read string
 * settings under per-user registry keys, and the show/hide button collapses the folder panel while
 * remembering its width in intLastSplitPosition.
 */
using Relate.Collection;
using Relate.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorbeLor
{
    /// <summary>
    /// The Communication Dialog box is used for Registering Communications.
    /// </summary>
    public partial class frm_CommunicationNoteDlg : frm_Master
    {
        /// <summary>
        /// populate Tree  for client folder
        /// </summary>
        private string PopulateTreeView(string strRefType)
        {
            // The connection string must be set on FolderInfo before either fetch below runs.
            VelroZo.FolderInfo objFolderInfo = new VelroZo.FolderInfo();
            objFolderInfo.ConnStr = RelateVariables.ConnectionString;
            // Only "Client" and "Supplier" rebuild the tree; any other value leaves tvw_Generic
            // untouched and only returns the saved folder id.
            if (strRefType == "Client")
            {
                // The empty table is replaced by the fetch result. The third argument is 0 when
                // "show all folders" is checked, and the current department ID otherwise.
                dtClientStructure = new System.Data.DataTable();
                if (chk_ShowAllFolders.Checked)
                    dtClientStructure = objFolderInfo.FetchClientFolderInfo(objCommData.ClientID, "Client", 0);
                else
                    dtClientStructure = objFolderInfo.FetchClientFolderInfo(objCommData.ClientID, "Client", RelateVariables.DeptID);

                // The tree is rebuilt first, so the enable and footer state below apply to the
                // fresh nodes.
                CreateDefaultFolderTree(tvw_Generic, dtClientStructure);
                // A ClientID of 0 means no client is attached yet, so the tree is disabled and its
                // footer hidden.
                if (objCommData.ClientID == 0)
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
            // Mirrors the client branch, using SupplierID and the "Supplier" folder kind.
            if (strRefType == "Supplier")
            {
                dtSupplierStructure = new System.Data.DataTable();
                if (chk_ShowAllFolders.Checked)
                    dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", 0);
                else
                    dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", RelateVariables.DeptID);

                CreateDefaultFolderTree(tvw_Generic, dtSupplierStructure);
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

            // Returns objCommData.FolderID as text, or "0" if the conversion throws; the caller
            // treats "0" as "no saved folder" and swaps in a default id.
            string strIndexFolder = "";
            try
            {
                strIndexFolder = Convert.ToString(objCommData.FolderID);
            }
            catch
            {
                strIndexFolder = "0";
            }
            return strIndexFolder;
        }

        /// <summary>
        /// Create default treenodes to bind all child treenodes in button tree level
        /// </summary>
        private void CreateDefaultFolderTree(TreeView treeView, System.Data.DataTable dtFolderStructure)
        {
            // Each call rebuilds from scratch. The root has empty text and the Name "0", so
            // top-level rows (ParentFolderID 0) hang under it, and callers can detect a root
            // selection by Name "0".
            treeView.Nodes.Clear();
            TreeNode tnRoot = new TreeNode("");
            tnRoot.Name = "0";
            // BeginUpdate and EndUpdate wrap the rebuild and the expand or collapse, so the tree
            // repaints once at the end.
            treeView.BeginUpdate();

            AddChildNodes(tnRoot, 0, dtFolderStructure);
            treeView.Nodes.Add(tnRoot);
            // In the expanded branch, a null selection is left as it is; in the collapsed branch
            // it falls back to the root, so SelectedNode is never null when Expand is called.
            TreeNode objSelectedNode = treeView.SelectedNode;
            if (chk_ExpandAllFolders.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                treeView.ExpandAll();

                if (objSelectedNode != null)
                {
                    treeView.SelectedNode = objSelectedNode;
                    treeView.SelectedNode.EnsureVisible();
                }
            }
            else
            {
                treeView.CollapseAll();
                if (objSelectedNode == null)
                    treeView.SelectedNode = tnRoot;
                else
                    treeView.SelectedNode = objSelectedNode;
                // Only the selected node (the root by default) is opened, so the first level of
                // folders stays visible while deeper levels stay collapsed.
                treeView.SelectedNode.Expand();
                treeView.SelectedNode.EnsureVisible();
            }
            treeView.EndUpdate();

        }
        /// <summary>
        /// Stores a string value under the CheckExpandAllBrwNew key in HKEY_CURRENT_USER, and
        /// CreateSubKey creates the key on first use.
        /// </summary>
        private void SetExpandAllCommInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey objRK = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey objSrcRK = objRK.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\CheckExpandAllBrwNew");

            objSrcRK.SetValue(strFieldName, strCheckStatus);
            objRK.Close();
        }
        /// <summary>
        /// Returns "" when the key or the value does not exist, so callers get an empty string, not
        /// null, for "nothing saved".
        /// </summary>
        private string GetExpandAllCommInRegistry(string strFieldName)
        {
            string strValue = "";
            Microsoft.Win32.RegistryKey objRK = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey objSrcRK = objRK.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\CheckExpandAllBrwNew");
            if (objSrcRK != null)
            {
                if (objSrcRK.GetValue(strFieldName) == null)
                {
                    strValue = "";
                }
                else
                {
                    strValue = objSrcRK.GetValue(strFieldName).ToString();
                }
            }
            objRK.Close();
            return strValue;
        }

        /// <summary>
        /// Add folder structure into tree node
        /// </summary>
        private void AddChildNodes(TreeNode tnRoot, int parentId, System.Data.DataTable dtClientFolderStructure)
        {
            // Depth-first build: DataTable.Select picks the rows whose parent is parentId, and
            // each one becomes a node whose children are then added by recursion. For example,
            // rows (1, parent 0, "Admin") and (5, parent 1, "Letters") give root > Admin >
            // Letters. A row whose parent chain never reaches 0 is not added.
            System.Data.DataRow[] objSubFolders = dtClientFolderStructure.Select("ParentFolderID=" + parentId);
            foreach (System.Data.DataRow objSubFolder in objSubFolders)
            {
                TreeNode tn = new TreeNode(objSubFolder["FolderDesc"].ToString());
                // The node Name holds the FolderID as an integer string, which is the key that
                // Nodes.Find(strFolderID, true) matches in the index-on handler.
                tn.Name = Convert.ToInt32(objSubFolder["FolderID"]).ToString();
                tnRoot.Nodes.Add(tn);
                AddChildNodes(tn, Convert.ToInt32(objSubFolder["FolderID"]), dtClientFolderStructure);
            }
        }
        /// <summary>
        /// Same pattern as the expand setting, but under the CheckStatusNote key.
        /// </summary>
        private void SetShowAllFolderStatusInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey objRK = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey objSrcRK = objRK.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\CheckStatusNote");

            objSrcRK.SetValue(strFieldName, strCheckStatus);
            objRK.Close();
        }
        private string GetShowAllFolderStatusInRegistry(string strFieldName)
        {
            string strValue = "";
            Microsoft.Win32.RegistryKey objRK = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey objSrcRK = objRK.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\CheckStatusNote");
            if (objSrcRK != null)
            {
                if (objSrcRK.GetValue(strFieldName) == null)
                {
                    strValue = "";
                }
                else
                {
                    strValue = objSrcRK.GetValue(strFieldName).ToString();
                }
            }
            objRK.Close();
            return strValue;
        }

        /// <summary>
        /// The value is stored as a string under the SplitterNoteDlg key, so a width has to be
        /// converted to text before saving and parsed back after reading.
        /// </summary>
        private void SetFolderPanelWidthInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey objRK = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey objSrcRK = objRK.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\SplitterNoteDlg");

            objSrcRK.SetValue(strFieldName, strCheckStatus);
            objRK.Close();
        }
        /// <summary>
        /// Returns "" when the key or the value is missing, so a caller that parses the width must
        /// handle the empty case.
        /// </summary>
        private string GetFolderPanelWidthInRegistry(string strFieldName)
        {
            string strValue = "";
            Microsoft.Win32.RegistryKey objRK = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey objSrcRK = objRK.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\SplitterNoteDlg");
            if (objSrcRK != null)
            {
                if (objSrcRK.GetValue(strFieldName) == null)
                {
                    strValue = "";
                }
                else
                {
                    strValue = objSrcRK.GetValue(strFieldName).ToString();
                }
            }
            objRK.Close();
            return strValue;
        }

        /// <summary>
        /// Redraw labels and dropdowns on resizing the Form
        /// </summary>
        private void ResizeForm()
        {
            // The layout is measured from a 765-pixel dialog panel, and intExtraWidth is the
            // panel's surplus, which is negative on a narrower panel. For example, a panel width
            // of 965 gives 200: lbl_CommStatus moves to 708, cmb_Staff grows to 370, and StartDate
            // and StartTime share the surplus as 183 and 182.
            this.SuspendLayout();
            int intExtraWidth = pnl_Dialog.Width - 765;
            hd_1.Width = this.Width;
            hd_2.Width = pnl_Dialog.Width;
            hd_5.Width = pnl_Dialog.Width;
            relateGroupHeader1.Width = pnl_Dialog.Width;
            lbl_CommStatus.Left = 508 + intExtraWidth;
            lbl_TimeComplete.Left = 508 + intExtraWidth;
            cmb_CommStatus.Left = 595 + intExtraWidth;
            cmb_EndDate.Left = 595 + intExtraWidth;
            cmb_EndTime.Left = 683 + intExtraWidth;

            lbl_CallType.Left = 265 + intExtraWidth;
            cmb_CallType.Left = 330 + intExtraWidth;
            lbl_Priority.Left = 265 + intExtraWidth;
            cmb_Priority.Left = 330 + intExtraWidth;

            // Integer division splits the surplus between the date and time boxes. An odd surplus,
            // such as 201, gives each box 100, and StartTime's Left is recomputed from the new
            // date width.
            cmb_StartDate.Width = 83 + intExtraWidth / 2;
            cmb_StartTime.Left = cmb_StartDate.Left + cmb_StartDate.Width + 5;
            cmb_StartTime.Width = 82 + intExtraWidth / 2;
            cmb_Staff.Width = 170 + intExtraWidth;
            cmb_AssnToStaff.Width = 170 + intExtraWidth;

            lbl_Stage.Left = 265 + intExtraWidth;
            lbl_Weighting.Left = 265 + intExtraWidth;

            cmb_Stage.Left = 330 + intExtraWidth;
            cmb_Weighting.Left = 330 + intExtraWidth;
            lbl_Interests.Left = 515 + intExtraWidth;
            cbx_Interests.Left = 592 + intExtraWidth;
            cmb_Campaign.Width = 170 + intExtraWidth;
            // The campaign value box never goes below 50 pixels, which happens once the surplus is
            // below -50.
            txt_CampaignValue.Width = Math.Max(50, 100 + intExtraWidth);
            // The party combos grow by half the surplus, rounded down by Math.Floor. For -51 that
            // gives -26, where integer division would give -25, so the combos shrink by the larger
            // half.
            if (strIndexOn == "Client")
            {
                btn_ClientInfo.Left = 374 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                cmb_Contact.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                cmb_Client.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                cmb_Job.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
            }
            else if (strIndexOn == "Supplier")
            {
                cmb_Supplier.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                cmb_Contact.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
            }
            else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                btn_ClientInfo.Left = 374 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                cmb_ContactProspect.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                cmb_Contact.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
                // The job combo is widened for prospects only under PostProspectWIP "Yes", the
                // same case in which the index-on handler shows it.
                if (strIndexOn == "Prospect" && RelateSettings.PostProspectWIP == "Yes")
                    cmb_Job.Width = 290 + (Convert.ToInt32(Math.Floor((double)intExtraWidth / 2)));
            }
            rdg_Indexon.Left = 592 + intExtraWidth;
            txt_Subject.Width = 671 + intExtraWidth;

            // Select(0, 0) leaves each combo with the caret at the start and no text highlighted
            // after its size or position has changed.
            cmb_Priority.Select(0, 0);
            cmb_CallType.Select(0, 0);
            cmb_CommStatus.Select(0, 0);
            cmb_Client.Select(0, 0);
            cmb_Job.Select(0, 0);
            cmb_Supplier.Select(0, 0);
            cmb_Contact.Select(0, 0);
            cmb_Campaign.Select(0, 0);
            cmb_Stage.Select(0, 0);
            cmb_Weighting.Select(0, 0);
            cmb_EndTime.Select(0, 0);
            cmb_Staff.Select(0, 0);
            cmb_AssnToStaff.Select(0, 0);
            this.ResumeLayout();

        }

        /// <summary>
        /// Hides every party label and combo and blanks the combo text, so each index-on choice
        /// starts from an empty set; switching choices discards typed or selected names.
        /// </summary>
        private void ControlVisible()
        {
            lbl_Client.Visible = false;
            cmb_Client.Visible = false;
            btn_ClientInfo.Visible = false;
            cmb_Client.Text = "";
            lbl_Job.Visible = false;
            cmb_Job.Visible = false;
            cmb_Job.Text = "";
            lbl_Supplier.Visible = false;
            cmb_Supplier.Visible = false;
            cmb_Supplier.Text = "";
            lbl_Contact.Visible = false;
            cmb_Contact.Visible = false;
            cmb_Contact.Text = "";
            lbl_Contacts.Visible = false;
            cmb_ContactProspect.Visible = false;
            cmb_ContactProspect.Text = "";
        }

        /// <summary>
        /// Radio indexes map to 0 Client, 1 Contact, 2 Prospect and 3 Supplier. The strIndexOn
        /// value set here is what ResizeForm and the folder logic below read.
        /// </summary>
        private void rdg_Indexon_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlVisible();
            // Indexed on  Client button selection
            if (rdg_Indexon.SelectedIndex == 0)
            {
                strIndexOn = "Client";
                // For Architects registrations, Job sits above Client, the job lookup is filled
                // and its TextChanged handler attached, Client is read-only, and the radio group
                // is disabled, so the index-on choice cannot change afterwards.
                if (RelateVariables.RegistrationType.Trim() == "Architects")
                {
                    lbl_Client.Visible = true;
                    cmb_Client.Visible = true;
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Contact.Visible = true;
                    cmb_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    lbl_Contact.Location = new System.Drawing.Point(12, 139);
                    cmb_Contact.Location = new System.Drawing.Point(83, 136);
                    cmb_Contact.Text = objCommData.Contact;
                    lbl_Job.Location = new System.Drawing.Point(12, 95);
                    cmb_Job.Location = new System.Drawing.Point(83, 91);
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
                    cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);
                    lbl_Client.Location = new System.Drawing.Point(12, 117);
                    cmb_Client.Location = new System.Drawing.Point(83, 114);
                    lbl_Client.ReadOnly = true;
                    cmb_Client.ReadOnly = true;
                    rdg_Indexon.Enabled = false;
                    btn_ClientInfo.Visible = false;
                }
                else
                {
                    lbl_Client.Visible = true;
                    cmb_Client.Visible = true;
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(374, 91);
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(12, 139);
                    cmb_Contact.Location = new System.Drawing.Point(83, 136);
                    // The contact from objCommData is restored only when a client name is already
                    // present.
                    if (cmb_Client.Text.Trim().Length > 0)
                        cmb_Contact.Text = objCommData.Contact;
                    lbl_Job.Location = new System.Drawing.Point(12, 117);
                    cmb_Job.Location = new System.Drawing.Point(83, 114);
                }
            }

            // Indexed on Supplier button selection
            if (rdg_Indexon.SelectedIndex == 3)
            {
                strIndexOn = "Supplier";
                lbl_Supplier.Visible = true;
                cmb_Supplier.Visible = true;
                lbl_Supplier.Location = new System.Drawing.Point(12, 95);
                cmb_Supplier.Location = new System.Drawing.Point(83, 91);

                btn_ClientInfo.Visible = false;
                lbl_Contact.Visible = true;
                lbl_Contact.Text = "Contact";
                cmb_Contact.Visible = true;
                lbl_Contact.Location = new System.Drawing.Point(12, 117);
                cmb_Contact.Location = new System.Drawing.Point(83, 114);
                if (cmb_Supplier.Text.Trim().Length > 0)
                    cmb_Contact.Text = objCommData.Contact;
                // Each supplier's display text is its name, followed by its code in brackets when
                // the code is not empty.
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
            }

            // Indexed on Contact button selection
            if (rdg_Indexon.SelectedIndex == 1)
            {
                strIndexOn = "Contact";
                lbl_Contacts.Visible = true;
                lbl_Contacts.Text = "Contact";
                cmb_ContactProspect.Visible = true;
                lbl_Contacts.Location = new System.Drawing.Point(12, 95);
                cmb_ContactProspect.Location = new System.Drawing.Point(83, 91);
                btn_ClientInfo.Visible = true;
                btn_ClientInfo.Location = new System.Drawing.Point(374, 91);

                lbl_Contact.Visible = true;
                lbl_Contact.Text = "Sub-Contact";
                cmb_Contact.Visible = true;
                lbl_Contact.Location = new System.Drawing.Point(12, 117);
                cmb_Contact.Location = new System.Drawing.Point(83, 114);
                if (cmb_ContactProspect.Text.Trim().Length > 0)
                    cmb_Contact.Text = objCommData.Contact;
                // Fills the list with Client rows of type 'Contact', ordered by name.
                RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Contact' Order By N.Name");
            }

            // Refered Type Prospect
            if (rdg_Indexon.SelectedIndex == 2)
            {
                strIndexOn = "Prospect";
                // PostProspectWIP decides whether a Job row sits between Prospect and Sub-Contact;
                // without it, Sub-Contact takes the second row.
                if (RelateSettings.PostProspectWIP != "Yes")
                {
                    lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Prospect";
                    cmb_ContactProspect.Visible = true;
                    lbl_Contacts.Location = new System.Drawing.Point(12, 95);
                    cmb_ContactProspect.Location = new System.Drawing.Point(83, 91);
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(374, 91);
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(12, 117);
                    cmb_Contact.Location = new System.Drawing.Point(83, 114);
                    if (cmb_ContactProspect.Text.Trim().Length > 0)
                        cmb_Contact.Text = objCommData.Contact;
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }

                if (RelateSettings.PostProspectWIP == "Yes")
                {
                    lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Prospect";
                    cmb_ContactProspect.Visible = true;
                    lbl_Contacts.Location = new System.Drawing.Point(12, 95);
                    cmb_ContactProspect.Location = new System.Drawing.Point(83, 91);
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(374, 91);
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Job.Location = new System.Drawing.Point(12, 117);
                    cmb_Job.Location = new System.Drawing.Point(83, 114);
                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(12, 139);
                    cmb_Contact.Location = new System.Drawing.Point(83, 136);
                    if (cmb_ContactProspect.Text.Trim().Length > 0)
                        cmb_Contact.Text = objCommData.Contact;
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }
            }
            // Runs after the visible set is decided, because ResizeForm sizes a different set of
            // combos depending on strIndexOn.
            ResizeForm();

            // Contact and prospect (indexes 1 and 2) share the client folder tree, and only
            // Supplier (index 3) uses the supplier tree.
            if (RelateSettings.UseCommFolders == "Yes")
            {
                // passing client view
                if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // When no saved folder comes back ("0"), the default client folder id is
                        // used, and "0" again if that conversion throws, which selects the root.
                        string strFolderID = PopulateTreeView("Client");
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
                        // Find searches all levels by node Name. If no node has that id, the
                        // selection and footer stay as PopulateTreeView left them.
                        TreeNode[] objTreeNodes = tvw_Generic.Nodes.Find(strFolderID, true);
                        if (objTreeNodes.Length > 0)
                        {
                            tvw_Generic.SelectedNode = objTreeNodes[0];
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                pnl_FolderFooter.Visible = false;
                            }
                            // For Staff, the tree is locked and the footer hidden in Add mode, or
                            // when no client (or contact or prospect) name is entered. Otherwise
                            // the footer shows FullPath; with the empty root label and the default
                            // separator, a child "Admin" reads as "\Admin".
                            if ((strType == "Staff" && strMode == "Add") ||
                                (strType == "Staff" && strIndexOn == "Client" && cmb_Client.Text.Length == 0) ||
                                (strType == "Staff" && (strIndexOn == "Prospect" || strIndexOn == "Contact") && cmb_ContactProspect.Text.Length == 0))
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

                // passing supplier view
                if (rdg_Indexon.SelectedIndex == 3)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // Same flow as the client view, but the fallback is the default supplier
                        // folder id.
                        string strFolderID = PopulateTreeView("Supplier");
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
                        TreeNode[] objTreeNodes = tvw_Generic.Nodes.Find(strFolderID, true);
                        if (objTreeNodes.Length > 0)
                        {
                            tvw_Generic.SelectedNode = objTreeNodes[0];
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                pnl_FolderFooter.Visible = false;
                            }
                            // For suppliers, the lock applies in Add mode or when no supplier name
                            // has been entered.
                            if ((strType == "Staff" && strMode == "Add") ||
                                (strType == "Staff" && cmb_Supplier.Text.Length == 0))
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


        /// <summary>
        /// The tooltip text holds the toggle state. Showing restores the last splitter distance,
        /// using 120 when the saved value is 25 or less; hiding saves the distance before
        /// collapsing, then calls ResizeForm.
        /// </summary>
        private void btn_ShowHide_Click(object sender, System.EventArgs e)
        {
            if (btn_ShowHide.ToolTip == "Show Folders")
            {
                splitContainer1.Panel1Collapsed = false;
                if (intLastSplitPosition <= 25) intLastSplitPosition = 120;
                splitContainer1.SplitterDistance = intLastSplitPosition;
                btn_ShowHide.ToolTip = "Hide Folders";
            }
            else
            {
                intLastSplitPosition = splitContainer1.SplitterDistance;
                splitContainer1.Panel1Collapsed = true;
                // The splitter distance is set to 10 while the panel is collapsed, and the real
                // width is kept in intLastSplitPosition for the next show.
                splitContainer1.SplitterDistance = 10;
                btn_ShowHide.ToolTip = "Show Folders";
                ResizeForm();
            }

        }
    }
}
