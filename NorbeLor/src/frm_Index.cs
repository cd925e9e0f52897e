/*
 * Builds an indexing dialog that shows a scanned image and lets a communication record be tied to
 * a client, contact, prospect or supplier and filed into a folder tree. The second constructor
 * unlocks the imaging library, then reads settings and per-user registry values to decide whether
 * the folder panel shows, how wide it is and whether folders start expanded. SetValueToControl
 * copies the communication object's values into the controls, works out the index type, and calls
 * PopulateTreeView, which fetches folder rows and passes them to CreateDefaultFolderTree and the
 * recursive AddChildNodes. Tree nodes are named by folder ID, so every folder lookup here is a
 * Nodes.Find on an ID string, with the root node named "0" as the last fallback.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using VelroZo;
using PegasusImaging.WinForms.ImagXpress8;
using DevExpress.XtraEditors.Controls;

namespace NorbeLor
{
    public partial class frm_Index : NorbeLor.frm_Master
    {
        #region Variables

        string strNewFileName = "";
        public bool boolOpenClick = false;
        /// <summary>
        /// Set in the constructor to year 1, January 1, which is the same value as
        /// DateTime.MinValue.
        /// </summary>
        DateTime dtNull;
        /// <summary>
        /// Holds the strAddEdit argument passed to the second constructor.
        /// </summary>
        string strMode;
        /// <summary>
        /// Holds the intDocID argument passed to the second constructor.
        /// </summary>
        int intID;
        /// <summary>
        /// Both change flags are cleared at the end of SetValueToControl, so values written while
        /// loading form the baseline rather than counting as edits.
        /// </summary>
        bool boolChanged;
        bool boolImageChanged;
        bool boolCorrectFormat;
        /// <summary>
        /// One of "Client", "Contact", "Prospect" or "Supplier" once SetValueToControl has run; it
        /// chooses which folder structure the tree shows and which radio index is selected.
        /// </summary>
        string strIndexOn = "";
        DialogResult DlgResult;
        VelroZo.Communication objCommunication;
        /// <summary>
        /// Folder rows last fetched by PopulateTreeView; each row supplies FolderID, ParentFolderID
        /// and FolderDesc to AddChildNodes.
        /// </summary>
        DataTable dtClientStructure = null;
        DataTable dtSupplierStructure = null;
        /// <summary>
        /// Root under HKEY_CURRENT_USER for the splitter-width and expand-all subkeys read and
        /// written below.
        /// </summary>
        private const string REG_PATH = @"Software\Relate Software\NorbeLor\";

        /// <summary>
        /// Last width of the folder panel before it was hidden; a value of 25 or less is treated as
        /// too narrow and replaced by 120 when the panel is shown again.
        /// </summary>
        private int intLastSplitPosition = 0;
        private int intorinalrow;
        /// <summary>
        /// Its value is captured and put back around the programmatic reselection in
        /// chk_ShowAllFolders_CheckStateChanged.
        /// </summary>
        private bool boolFolderChanged;
        private string strFilePath = "";
        /// <summary>
        /// Set from the communication in SetValueToControl before any client folder fetch, because
        /// PopulateTreeView reads it to request the client's folders.
        /// </summary>
        private int intClientID = 0;
        /// <summary>
        /// Its runtime license is unlocked in the second constructor before any image work.
        /// </summary>
        private PegasusImaging.WinForms.ImagXpress8.ImagXpress imagXpress1 = new PegasusImaging.WinForms.ImagXpress8.ImagXpress();
        private int StaffID = 0;
        #endregion Variables

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private PegasusImaging.WinForms.ImagXpress8.ImageXView pix_Index;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnl_Folder;
        private System.Windows.Forms.Panel pnl_FolderFooter;
        private System.Windows.Forms.Label lbl_FolderFooter;
        private System.Windows.Forms.Panel pnl_TreeView;
        private System.Windows.Forms.TreeView tvw_Generic;
        private System.Windows.Forms.Panel pnl_ShowFolders;
        private Relate.Controls.RelateCheckEdit chk_ExpandAllFolders;
        private Relate.Controls.RelateCheckEdit chk_ShowAllFolders;
        private System.Windows.Forms.Panel pnl_Dialog;
        private System.Windows.Forms.Panel pnl_Index;
        private System.Windows.Forms.ListView lvw_Attachments;
        private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarButtonItem tbn_AddlInfo;
        private DevExpress.XtraBars.BarButtonItem bbtn_PrevPage;
        private DevExpress.XtraBars.Bar bar4;
        private DevExpress.XtraBars.BarEditItem bei_Brightness;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private DevExpress.XtraBars.BarEditItem bei_Contrast;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
        private DevExpress.XtraBars.BarButtonItem bbtn_NextPage;
        private DevExpress.XtraBars.BarButtonItem bbtn_FlipHorizontal;
        private DevExpress.XtraBars.BarButtonItem bbtn_Next;
        private DevExpress.XtraBars.BarButtonItem bbtn_RotateRight;
        private DevExpress.XtraBars.BarButtonItem bbtn_Previous;
        private DevExpress.XtraBars.BarButtonItem bbtn_ZoomIn;
        private DevExpress.XtraBars.BarButtonItem bbtn_Save;
        private DevExpress.XtraBars.BarButtonItem bbtn_ZoomOut;
        private DevExpress.XtraBars.BarButtonItem bbtn_RotateLeft;
        private DevExpress.XtraBars.BarButtonItem bbtn_Fit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarEditItem bei_RotAngle;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.Utils.ImageCollection ils_doc;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit4;
        private DevExpress.XtraBars.BarEditItem barEditItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit5;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel pnl_Hide;
        private Relate.Controls.RelateLabel lbl_Interests;
        private Relate.Controls.RelateLabel lbl_Campaign;
        private System.Windows.Forms.Label lbl_Weighting;
        private System.Windows.Forms.Label lbl_Stage;
        private Relate.Controls.RelateCheckList cbx_Interests;
        private Relate.Controls.RelateComboBox cmb_Weighting;
        private Relate.Controls.RelateComboBox cmb_Stage;
        private Relate.Controls.RelateComboBox cmb_Campaign;
        private Relate.Collection.RelateGroupHeader hd_2;
        private System.Windows.Forms.Panel pnl_body;
        private DevExpress.XtraEditors.RadioGroup rdg_Indexon;
        private System.Windows.Forms.Label lbl_Published;
        private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
        private Relate.Controls.RelateLabel lbl_AssnToStaff;
        private Relate.Controls.RelateLookUpCombo cmb_ContactProspect;
        private Relate.Controls.RelateLabel lbl_ContactProspect;
        private Relate.Controls.RelateCheckEdit chk_Published;
        private System.Windows.Forms.Label lbl_Year;
        private Relate.Controls.RelateComboBox cmb_Year;
        private Relate.Controls.RelateLookUpCombo cmb_Client;
        private Relate.Controls.RelateLookUpCombo cmb_Supplier;
        private Relate.Controls.RelateLabel lbl_Supplier;
        private Relate.Controls.RelateComboBox cmb_Contact;
        private Relate.Controls.RelateLabel lbl_Contact;
        private Relate.Collection.RelateGroupHeader hd_1;
        private Relate.Controls.RelateDateEdit cmb_EndDate;
        private System.Windows.Forms.Label lbl_TimeComplete;
        private Relate.Controls.RelateComboBox cmb_EndTime;
        private Relate.Controls.RelateLabel lbl_CommStatus;
        private Relate.Controls.RelateComboBox cmb_CommStatus;
        private Relate.Controls.RelateLabel lbl_CallType;
        private Relate.Controls.RelateComboBox cmb_CallType;
        private Relate.Controls.RelateComboBox cmb_Priority;
        private System.Windows.Forms.Label lbl_Priority;
        private Relate.Controls.RelateComboBox cmb_TimeIn;
        private Relate.Controls.RelateButton btn_ClientInfo;
        private Relate.Controls.RelateDateEdit cmb_DateIn;
        private System.Windows.Forms.Label lbl_TimeIn;
        private Relate.Controls.RelateLabel lbl_Client;
        private Relate.Controls.RelateLabel lbl_Staff;
        private Relate.Controls.RelateTextEdit txt_Desc;
        private Relate.Controls.RelateLabel lbl_Job;
        private Relate.Controls.RelateLookUpCombo cmb_Job;
        private System.Windows.Forms.Label lbl_Desc;
        private Relate.Controls.RelateLookUpCombo cmb_Staff;
        private System.Windows.Forms.ImageList ils_attachment;
        #endregion Controls

        #region Constructor

        public frm_Index()
        {
            InitializeComponent();
        }
        #endregion

        public bool boolSaveClick = false;
        #region Constructor

        /// <summary>
        /// The imaging unlock calls come before InitializeComponent, which creates the pix_Index
        /// image view, so that the library is unlocked before any of its controls exist.
        /// </summary>
        public frm_Index(int intintId, string FilePath, string strAddEdit, int intDocID)
        {
            //Imagxpress imaging controls registration start
            PegasusImaging.WinForms.ImagXpress8.Licensing.UnlockControl(0, 0, 0, 0);
            //initialize imagX present to manage the memory for open images.    
            imagXpress1.License.UnlockRuntime(0, 0, 0, 0);

            //Imagxpress imaging controls registration end
            InitializeComponent();

            // With communication folders switched off, the folder panel is collapsed for good and
            // the show/hide button is hidden, so the tree is never offered.
            if (RelateSettings.UseCommFolders != "Yes")
            {
                splitContainer1.Panel1Collapsed = true;
                btn_ShowHide.Visible = false;
            }

            if (RelateSettings.UseCommFolders == "Yes")
            {
                try
                {
                    int intPanelWidth;
                    // The width comes back as a string; a missing value is returned as "", which
                    // makes Convert.ToInt32 throw and drops into the catch, giving the 120-pixel
                    // default.
                    intPanelWidth = Convert.ToInt32(GetFolderPanelWidthInRegistry("SDistance"));
                    // Widths of 25 or less are treated as a hidden panel. For example, a stored
                    // "200" restores a 200-pixel panel, while a stored "10" collapses it and
                    // leaves intLastSplitPosition at 0 so a later show uses 120.
                    if (intPanelWidth > 25)
                    {
                        splitContainer1.SplitterDistance = intPanelWidth;
                        intLastSplitPosition = intPanelWidth;
                        btn_ShowHide.ToolTip = "Hide Folders";
                    }
                    else
                    {
                        splitContainer1.Panel1Collapsed = true;
                        splitContainer1.SplitterDistance = 10;
                        // The button tooltip doubles as the show/hide state that
                        // btn_ShowHide_Click reads, so it must stay in step with Panel1Collapsed.
                        btn_ShowHide.ToolTip = "Show Folders";
                    }
                }
                catch
                {
                    splitContainer1.SplitterDistance = 120;
                    intLastSplitPosition = 120;
                    btn_ShowHide.ToolTip = "Hide Folders";
                }

                // Only "Yes" and "No" or "" are handled; any other stored value leaves the check
                // box at its designer state.
                String strExpandAllComm = GetExpandAllCommInRegistry("AllCommExpandStat");
                if (strExpandAllComm == "Yes")
                {
                    chk_ExpandAllFolders.CheckState = CheckState.Checked;
                }
                if (strExpandAllComm == "No" || strExpandAllComm == "")
                {
                    chk_ExpandAllFolders.CheckState = CheckState.Unchecked;
                }
                // The handler is attached only after the stored state is applied, so setting the
                // check box here does not run an expand or collapse against a tree that has no
                // nodes yet.
                chk_ExpandAllFolders.CheckStateChanged += new EventHandler(chk_ExpandAllFolders_CheckStateChanged);
            }

            // Without departments there is nothing to filter on, so "show all folders" is forced
            // on and locked, and PopulateTreeView then always asks for department 0.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;
            }

            dtNull = new DateTime(1, 1, 1);
            DlgResult = DialogResult.None;

            strFilePath = FilePath;
            strMode = strAddEdit;
            intID = intDocID;

            objCommunication = new VelroZo.Communication();
            objCommunication.Connection = RelateVariables.Conn;

            bbtn_Next.Enabled = false;
            bbtn_Previous.Enabled = false;

            StaffID = intID;
            #region Publish Checkbox

            if (RelateSettings.UsePublishForDocument == "Yes")
            {
                chk_Published.Visible = true;
                lbl_Published.Visible = true;
            }
            else
            {
                chk_Published.Visible = false;
                lbl_Published.Visible = false;
            }
            #endregion
            // The extra campaign, stage, weighting and interests panel is given zero height when
            // hidden; their TabStop is cleared too, so the Tab key cannot move focus into controls
            // that cannot be seen.
            if (RelateFunctions.GetShowDetailFromRegistry("Scanned-Doc") == "Yes")
                pnl_Hide.Height = 67;
            else
            {
                pnl_Hide.Height = 0;
                cmb_Campaign.TabStop = false;
                cmb_Stage.TabStop = false;
                cmb_Weighting.TabStop = false;
                cbx_Interests.TabStop = false;
            }
        }
        #endregion Constructor


        private void lvw_Attachments_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Always opens the text of the second column of the first list item, whatever item
                // was clicked, and hands it to the shell to open with its associated program.
                string FilePath = lvw_Attachments.Items[0].SubItems[1].Text.Trim();

                // An empty list, a missing second column or a path that cannot be opened throws,
                // and the empty catch swallows it so a double-click never shows an error.
                System.Diagnostics.Process.Start(FilePath);
            }
            catch
            { }
        }

        #region Registry Functions
        /// <summary>
        /// Creates the subkey if it is missing and stores the check box state as a string such as
        /// "Yes" or "No", the form GetExpandAllCommInRegistry reads back.
        /// </summary>
        private void SetExpandAllCommInRegistry(String strFieldName, String strCheckStatus)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey key1 = key.CreateSubKey(REG_PATH + @"\CheckExpandAllBrwNew");
            key1.SetValue(strFieldName, strCheckStatus);
            key.Close();
        }

        /// <summary>
        /// Opens the splitter subkey for reading and returns the named value as a string, or ""
        /// when either the subkey or the value does not exist.
        /// </summary>
        private String GetFolderPanelWidthInRegistry(String strFieldName)
        {
            string strDefValue = "";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey key2 = key.OpenSubKey(REG_PATH + @"\SplitterIndxDlg");
            if (key2 != null)
            {
                if (key2.GetValue(strFieldName) ==null)
                {
                    strDefValue = "";
                }
                else
                {
                    strDefValue = key2.GetValue(strFieldName).ToString();
                }
            }
            key.Close();
            return strDefValue;
        }
        /// <summary>
        /// Same lookup as the splitter reader but in the expand-all subkey; "" means the state was
        /// never stored, which the constructor treats as unchecked.
        /// </summary>
        private String GetExpandAllCommInRegistry(String strFieldName)
        {
            string strDefValue = "";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey key2 = key.OpenSubKey(REG_PATH + @"\CheckExpandAllBrwNew");
            if (key2 != null)
            {
                if (key2.GetValue(strFieldName) == null)
                {
                    strDefValue = "";
                }
                else
                {
                    strDefValue = key2.GetValue(strFieldName).ToString();


                }
            }
            key.Close();
            return strDefValue;
        }
        #endregion Registry Functions

        #region Folder Panel

        /// <summary>
        /// Redraw is suspended while expanding or collapsing, and the selected node is remembered
        /// and reapplied so the current folder stays selected and on screen.
        /// </summary>
        private void chk_ExpandAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            TreeNode tn = tvw_Generic.SelectedNode;
            if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.ExpandAll();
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
                if (tn != null)
                {
                    tvw_Generic.SelectedNode = tn;
                    // In collapsed mode only the selected folder is opened one level, so its
                    // subfolders stay visible while the rest of the tree folds up.
                    tvw_Generic.SelectedNode.Expand();
                }
                tvw_Generic.EndUpdate();
            }
        }


        /// <summary>
        /// Returns the communication's FolderID as a string because tree nodes are named with
        /// folder IDs, which lets callers pass the result straight to Nodes.Find.
        /// </summary>
        private string PopulateTreeView(String strRefType)
        {
            VelroZo.FolderInfo objFolderInfo = new FolderInfo();
            objFolderInfo.ConnStr = RelateVariables.ConnectionString;
            if (strRefType == "Client")
            {
                dtClientStructure = new DataTable();
                // A checked "show all" box asks for department 0 rather than the current
                // department.
                if (chk_ShowAllFolders.Checked)
                    dtClientStructure = objFolderInfo.FetchClientFolderInfo(intClientID, "Client", 0);
                else
                    dtClientStructure = objFolderInfo.FetchClientFolderInfo(intClientID, "Client", RelateVariables.DeptID);
                // For "Client" the fetch is keyed by intClientID, so SetValueToControl must have
                // set that field first; a type that is neither "Client" nor "Supplier" leaves the
                // tree as it was.
                CreateDefaultFolderTree(tvw_Generic, dtClientStructure);
            }
            if (strRefType == "Supplier")
            {
                dtSupplierStructure = new DataTable();
                if (chk_ShowAllFolders.Checked)
                    dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommunication.SupplierID, "Supplier", 0);
                else
                    dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommunication.SupplierID, "Supplier", RelateVariables.DeptID);

                CreateDefaultFolderTree(tvw_Generic, dtSupplierStructure);
            }
            string strFolderID;
            try
            {
                // A FolderID that cannot be converted falls back to "0", the name of the root
                // node, so the later Find still lands on a node.
                strFolderID = System.Convert.ToString(objCommunication.FolderID);
            }
            catch
            {
                strFolderID = "0";
            }

            return strFolderID;
        }

        /// <summary>
        /// The tree is cleared and rebuilt from scratch under a root with empty text named "0"; the
        /// children are attached to the root before it joins the tree, inside one
        /// BeginUpdate/EndUpdate pair.
        /// </summary>
        private void CreateDefaultFolderTree(System.Windows.Forms.TreeView treeView, System.Data.DataTable dtFolderStructure)
        {
            treeView.Nodes.Clear();
            TreeNode tnRoot = new TreeNode("");
            tnRoot.Name = "0";

            treeView.BeginUpdate();
            AddChildNodes(tnRoot, 0, dtFolderStructure);
            treeView.Nodes.Add(tnRoot);
            // Whatever SelectedNode reports after the rebuild is put back, and only when it is not
            // null, after the expand or collapse that matches the expand-all check box.
            TreeNode tn = treeView.SelectedNode;
            if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
            {
                treeView.ExpandAll();
                if (tn != null)
                {
                    treeView.SelectedNode = tn;
                    treeView.SelectedNode.EnsureVisible();
                }
            }
            else
            {
                treeView.CollapseAll();
                if (tn != null)
                {
                    treeView.SelectedNode = tn;
                    treeView.SelectedNode.Expand();
                    treeView.SelectedNode.EnsureVisible();
                }
            }
            treeView.EndUpdate();
        }
        private void btn_ShowHide_Click(object sender, EventArgs e)
        {
            // The tooltip text is the panel state: "Show Folders" means the panel is hidden now.
            if (btn_ShowHide.ToolTip == "Show Folders")
            {
                splitContainer1.Panel1Collapsed = false;
                // A stored width of 25 or less, including the 0 left when the panel starts hidden,
                // is replaced by 120 so the panel opens at a usable size.
                if (intLastSplitPosition <= 25)
                    intLastSplitPosition = 120;
                splitContainer1.SplitterDistance = intLastSplitPosition;
                btn_ShowHide.ToolTip = "Hide Folders";
            }
            else
            {
                // Saves the current width before collapsing so the next show restores it.
                intLastSplitPosition = splitContainer1.SplitterDistance;
                splitContainer1.Panel1Collapsed = true;
                splitContainer1.SplitterDistance = 10;
                btn_ShowHide.ToolTip = "Show Folders";
                ResizeForm();
            }
        }
	    #endregion

        
        /// <summary>
        /// Depth-first, recursive: it selects the rows whose ParentFolderID equals parentId, adds
        /// one node per row named by FolderID and labelled with FolderDesc, then recurses with that
        /// FolderID. With rows (1, parent 0, "Letters") and (5, parent 1, "Invoices"), node "1"
        /// goes under the root and node "5" under "1".
        /// </summary>
        private void AddChildNodes(TreeNode tnRoot, int parentId, DataTable dtClientFolderStructure)
        {
            TreeNode tnMember;
            // The rows must form a tree; a row whose chain of parents loops back to itself would
            // make the recursion run without end.
            DataRow[] drFolders = dtClientFolderStructure.Select("ParentFolderID=" + parentId);
            foreach (DataRow drFolder in drFolders)
            {
                tnMember = new TreeNode(drFolder["FolderDesc"].ToString());
                tnMember.Name = Convert.ToInt32(drFolder["FolderID"]).ToString();
                tnRoot.Nodes.Add(tnMember);
                AddChildNodes(tnMember, Convert.ToInt32(drFolder["FolderID"]), dtClientFolderStructure);
            }
        }

        /// <summary>
        /// Rebuilds the tree with or without the department filter for the current index type, then
        /// reselects the communication's folder if it still appears in the new tree.
        /// </summary>
        private void chk_ShowAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            String strFolderID="";

            // Contacts and prospects share the client folder structure, so all three fetch the
            // "Client" folders.
            if (strIndexOn == "Client" || strIndexOn == "Contact" || strIndexOn == "Prospect" )
                strFolderID = PopulateTreeView("Client");

            if (strIndexOn == "Supplier")
                strFolderID = PopulateTreeView(strIndexOn);

            TreeNode[] nodes;
            bool boolFolderChanged;
            // A strFolderID still "" because no index type matched is not a node name, so nodes
            // stays empty and nothing is selected.
            nodes = tvw_Generic.Nodes.Find(strFolderID, true);
            // Setting SelectedNode can raise the tree's selection events, so the folder-changed
            // flag is captured here and restored after, keeping this refresh from counting as a
            // user's folder choice.
            boolFolderChanged = this.boolFolderChanged;

            //showallfolders - checkstatechanged causes folderselected
            if (nodes.Length > 0)
                tvw_Generic.SelectedNode = nodes[0];

            this.boolFolderChanged = boolFolderChanged;
        }

        /// <summary>
        /// Reads the named value from the show-all status subkey; returns "" when the subkey or the
        /// value is missing.
        /// </summary>
        private string GetShowAllFolderStatusInRegistry(String strFieldName)
        {
            string strDefValue = "";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey key2 = key.OpenSubKey(REG_PATH + @"\CheckStatusIndx");
            if (key2 != null)
            {
                if (key2.GetValue(strFieldName) ==null)
                {
                    strDefValue = "";
                }
                else
                {
                    strDefValue = key2.GetValue(strFieldName).ToString();
                }
            }
            key.Close();
            return strDefValue;
        }

        #region Interests CheckListBox
        /// <summary>
        /// strServicesPos is a comma-separated list of Service IDs. The list is refilled from the
        /// Service table, every item is unchecked, then each ID is turned into its Description and
        /// every item with that description is checked. For example, "3, ,7" checks the items for
        /// IDs 3 and 7 and skips the blank entry.
        /// </summary>
        void RefreshServiceList(String strServicesPos)
        {
            RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");

            String strDescription = "";

            for (int intX = 0; intX <= cbx_Interests.Items.Count - 1; intX++)
            {
                cbx_Interests.SetItemCheckState(intX, CheckState.Unchecked);
            }
            string[] strParsed;
            strParsed = strServicesPos.Split(',');
            foreach (object strVal in strParsed)
            {
                // Blank entries from extra commas or spaces are skipped; a non-blank entry that is
                // not a whole number makes Convert.ToInt32 throw, and the exception goes to the
                // caller.
                if (strVal.ToString().Trim().Length > 0)
                {
                    strDescription = RelateFunctions.GetString("Service", "Description", Convert.ToInt32(strVal.ToString().Trim()));
                    // An ID whose description comes back blank is ignored, so no item is checked
                    // for it.
                    if (strDescription.Trim() != "")
                    {

                        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem Item in cbx_Interests.Items)
                        {
                            // Items are matched by description text, not by ID, so two services
                            // sharing one description are both checked.
                            if (Item.Value.Equals(strDescription))
                            {
                                Item.CheckState = CheckState.Checked;
                            }
                        }
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Copies every field of objCommunication into the controls. The index type is worked out
        /// first, then only the controls and folder tree for that type are filled. The change flags
        /// are cleared last.
        /// </summary>
        private void SetValueToControl()
        {
            strFilePath = objCommunication.Attachments;
            // Must come before any PopulateTreeView("Client") call below, which fetches folders
            // for this ID.
            intClientID = objCommunication.ClientID;

            cmb_DateIn.Date = objCommunication.StartDate;
            cmb_Year.Text = objCommunication.IndexYear.ToString();
            cmb_TimeIn.Text = objCommunication.StartTime.ToString();
            // A priority that is not in the list gives IndexOf -1, which leaves the combo with no
            // selection.
            cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf(objCommunication.Priority.Trim());
            cmb_CallType.Text = objCommunication.CallType;
            if (objCommunication.AssignToID > 0)
                cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommunication.AssignToID);
            else
                cmb_AssnToStaff.Text = "";
            if (objCommunication.Published == "Yes")
                chk_Published.Checked = true;
            else
                chk_Published.Checked = false;
            cmb_CommStatus.Text = objCommunication.CommStatus;
            // A completed communication shows its end date; any other status shows the follow-up
            // date in the same end-date box, with the end time in both cases.
            if (objCommunication.CommStatus == "Completed")
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                cmb_EndDate.Date = objCommunication.EndDate;
                cmb_EndTime.Text = objCommunication.EndTime.ToString();
                
            }
            else
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                cmb_EndDate.Date = objCommunication.FollowupDate;
                cmb_EndTime.Text =objCommunication.EndTime.ToString();
            }
            // Any CampaignID of 0 or more counts as a campaign, so only negative IDs clear the
            // box.
            if (objCommunication.CampaignID > -1)
                cmb_Campaign.Text = objCommunication.CampaignName;
            else
                cmb_Campaign.Text = "";
            cmb_Stage.Text = objCommunication.Stage;
            cmb_Weighting.Text = objCommunication.Weighting;
            RefreshServiceList(objCommunication.Interest);

            txt_Desc.Text = objCommunication.Subject;
            String strRefType;


            // The stored ClientType of the linked client decides between client, contact and
            // prospect; the supplier branch is used only when there is no client ID at all.
            if (objCommunication.ClientID > 0)
            {
                strRefType = RelateFunctions.GetString("Client", "ClientType", objCommunication.ClientID).Trim();
                if (strRefType == "Client")
                    strIndexOn = "Client";
                if (strRefType == "Contact")
                    strIndexOn = "Contact";
                if (strRefType == "Prospect")
                    strIndexOn = "Prospect";
            }
            else
            {
                if (objCommunication.SupplierID > 0)
                {
                    strIndexOn = "Supplier";
                }
            }
            // A communication with neither a client nor a supplier, or whose client type matched
            // none of the three names, falls back to "Client".
            if (strIndexOn == "")
                strIndexOn = "Client";

            // Radio indexes map 0 Client, 1 Contact, 2 Prospect and 3 Supplier.
            if (strIndexOn == "Client")
                rdg_Indexon.SelectedIndex= 0;
            else if (strIndexOn == "Contact")
                rdg_Indexon.SelectedIndex = 1;
            else if (strIndexOn == "Prospect")
                rdg_Indexon.SelectedIndex = 2;
            else if (strIndexOn == "Supplier")
                rdg_Indexon.SelectedIndex = 3;

           
            if (strIndexOn == "Client")
            {

                if (objCommunication.ClientID > 0)
                {
                    cmb_Client.Text = objCommunication.GetClientNameWithCode();
                    // Jobs are offered only when the text names a real client; otherwise the job
                    // box is emptied and made read-only.
                    if (IsClient(cmb_Client.Text))
                    {
                        RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommunication.ClientID + " ");
                        if (objCommunication.JobID > 0)
                            cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommunication.JobID);
                        else
                            cmb_Job.Text = "";
                    }
                    else
                    {
                        cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        lbl_Job.ReadOnly = true;
                    }

                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        VelroZo.FolderInfo objFolderInfo = new FolderInfo();
                        objFolderInfo.ConnStr = RelateVariables.ConnectionString;
                        dtClientStructure = new DataTable();
                        String strFolderID = PopulateTreeView("Client");
                        TreeNode[] nodes;
                        // Folder choice runs in three steps: the communication's own folder, then
                        // the configured default client folder, then the root node "0".
                        nodes = tvw_Generic.Nodes.Find(strFolderID, true);
                        if(nodes.Length>0) tvw_Generic.SelectedNode = nodes[0];
                        else
                        {
                            String strDefFolderID = "";
                            try
                            {
                                strDefFolderID = System.Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strDefFolderID = "0";
                            }

                            nodes = tvw_Generic.Nodes.Find(strDefFolderID, true);
                            // The root node is always named "0", so this second Find always
                            // returns at least the root and nodes[0] below is never out of range.
                            // The assignment inside the call also records that the root was the
                            // fallback.
                            if (nodes.Length == 0)
                                nodes = tvw_Generic.Nodes.Find(strDefFolderID = "0", true);
                            tvw_Generic.SelectedNode = nodes[0];

                            // Landing on the root means no real folder applies, so the tree is
                            // disabled and the footer hidden; otherwise the footer reports the
                            // chosen folder's full path.
                            if (strDefFolderID == "0")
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
                else
                {
                    cmb_Client.Text = "";
                    cmb_Job.Text = "";
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                }
                cmb_Contact.Text = objCommunication.Contact;
            }
            else if (strIndexOn == "Supplier")
            {
                if (objCommunication.SupplierID > 0)
                {
                    cmb_Supplier.Text = objCommunication.GetSupplierNameWithCode();
                    
                    // Same three-step folder fallback as the client branch, but with the supplier
                    // folder structure and the default supplier folder.
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        String strFolderID = PopulateTreeView("Supplier");

                        TreeNode[] nodes;
                        nodes = tvw_Generic.Nodes.Find(strFolderID, true);

                        if (nodes.Length > 0) tvw_Generic.SelectedNode = nodes[0];
                        else
                        {
                            String strDefFolderID = "";
                            try
                            {
                                strDefFolderID = System.Convert.ToString(RelateVariables.DefSupplierFolderID);
                            }
                            catch
                            {
                                strDefFolderID = "0";
                            }

                            nodes = tvw_Generic.Nodes.Find(strDefFolderID, true);
                            // As in the client branch, the root named "0" guarantees this Find
                            // returns a node.
                            if (nodes.Length == 0)
                                nodes = tvw_Generic.Nodes.Find(strDefFolderID = "0", true);
                            tvw_Generic.SelectedNode = nodes[0];

                            if (strDefFolderID == "0")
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
                else
                    cmb_Supplier.Text = "";
                cmb_Contact.Text = objCommunication.Contact;
            }
            else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                if (objCommunication.ClientID > 0)
                {
                    // Contacts and prospects are shown by name without a code; a prospect under
                    // the PostProspectWIP setting is reduced to its description and also gets a
                    // job list.
                    cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", objCommunication.ClientID);
                    if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
                    {
                        cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text); 

                        RelateFunctions.MakeEnabled(cmb_Job, true);
                        RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommunication.ClientID + " ");
                        if (objCommunication.JobID > 0)
                            cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommunication.JobID);
                        else
                            cmb_Job.Text = "";
                    }

                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        VelroZo.FolderInfo objFolderInfo = new FolderInfo();
                        objFolderInfo.ConnStr = RelateVariables.ConnectionString;
                        dtClientStructure = new DataTable();
                        // Contacts and prospects file into the client folder structure, using the
                        // same three-step fallback as the client branch.
                        String strFolderID = PopulateTreeView("Client");
                        TreeNode[] nodes;
                        nodes = tvw_Generic.Nodes.Find(strFolderID, true);
                       
                        if (nodes.Length > 0) tvw_Generic.SelectedNode = nodes[0];
                        else
                        {
                            String strDefFolderID = "";
                            try
                            {
                                strDefFolderID = System.Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strDefFolderID = "0";
                            }

                            nodes = tvw_Generic.Nodes.Find(strDefFolderID, true);
                            // Falls back to the root node "0", which always exists after
                            // PopulateTreeView.
                            if (nodes.Length == 0)
                                nodes = tvw_Generic.Nodes.Find(strDefFolderID = "0", true);
                            tvw_Generic.SelectedNode = nodes[0];

                            if (strDefFolderID == "0")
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
                else
                    cmb_ContactProspect.Text = "";
                cmb_Contact.Text = objCommunication.Contact;
            }

            // A staff ID of 0 or less leaves the staff box empty instead of looking up a name.
            if (objCommunication.StaffID > 0)
                cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommunication.StaffID);
            else
                cmb_Staff.Text = "";

            // Writing the controls above can fire their change handlers, so both flags are reset
            // here to make the loaded values the starting point for detecting edits.
            boolChanged = false;
            boolImageChanged = false;

        }
    }
}
