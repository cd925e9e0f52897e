/*
 * Backs a dialog for recording a fax communication, with an optional folder tree beside the form.
 * The detailed constructor restores per-user layout choices from the registry: the folder splitter
 * width and the "expand all" flag. It then stores the mode, the type and record the dialog is
 * opened for, the communication ID and the caller's communication object. ResizeForm moves and
 * widens controls by how far the dialog panel differs from a 765-pixel layout.
 * CreateDefaultFolderTree builds the folder tree by recursing through AddChildNodes over a flat
 * folder table. Changing the job text looks up the job's client with a SQL query and writes the
 * client's name and code into the client combo.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;


using Quiksoft.EasyMail.SMTP;

using Relate;
using Relate.Collection;
using Relate.Controls;

using VelroZo;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;


namespace NorbeLor
{
    /// <summary>
    /// Dialog for recording a fax communication.
    /// </summary>
    public partial class frm_CommunicationFaxDlg : frm_Master
    {
        /// <summary>
        /// Base path under HKEY_CURRENT_USER. The splitter width is kept under the "SplitterFaxDlg"
        /// subkey and the expand-all flag under "CheckExpandAllBrwNew".
        /// </summary>
        private const string REG_PATH = "Software\\Relate Software\\NorbeLor\\";
        private bool boolFolderChanged;
        private Communication objCommData;
        /// <summary>
        /// Set by the constructor to 1 January of year 1, the same date as DateTime.MinValue.
        /// </summary>
        private System.DateTime dtNull;
        /// <summary>
        /// Starts as DialogResult.None when the detailed constructor runs.
        /// </summary>
        private DialogResult DlgResult;
        /// <summary>
        /// Holds the mode string passed in as strAddEdit.
        /// </summary>
        private string strMode;
        /// <summary>
        /// Holds the type passed in as strOpenFor; intTypeID holds the ID of that record and
        /// intUniqueID holds the communication ID.
        /// </summary>
        private string strType;
        private int intTypeID;
        private int intUniqueID;
        private string strAttachmentStore;
        private string strTempDirectory;
        private int intCID;
        private MstHtmlEditor.MstHtmlEditor winHtml_Body;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.Utils.ImageCollection ils_fax;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnl_Folder;
        private System.Windows.Forms.Panel pnl_TreeView;
        private System.Windows.Forms.TreeView tvw_Generic;
        private System.Windows.Forms.Panel pnl_FolderFooter;
        private System.Windows.Forms.Label lbl_FolderFooter;
        private System.Windows.Forms.Panel pnl_ShowFolders;
        private Relate.Controls.RelateCheckEdit chk_ExpandAllFolders;
        private Relate.Controls.RelateCheckEdit chk_ShowAllFolders;
        private System.Windows.Forms.Panel pnl_Dialog;
        private System.Windows.Forms.Panel pnl_Editor;
        private System.Windows.Forms.ListView lvw_Attachments;
        private System.Windows.Forms.Panel pnl_Subject;
        private Relate.Collection.RelateGroupHeader relateGroupHeader1;
        private Relate.Controls.RelateTextEdit txt_Subject;
        private System.Windows.Forms.Label lbl_Subject;
        private System.Windows.Forms.Panel pnl_Hide;
        private Relate.Controls.RelateFloatEdit txt_CampaignValue;
        private System.Windows.Forms.Label lbl_CampaignValue;
        private Relate.Controls.RelateLabel lbl_Interests;
        private Relate.Controls.RelateLabel lbl_Campaign;
        private System.Windows.Forms.Label lbl_Weighting;
        private System.Windows.Forms.Label lbl_Stage;
        private Relate.Controls.RelateCheckList cbx_Interests;
        private Relate.Controls.RelateComboBox cmb_Weighting;
        private Relate.Controls.RelateComboBox cmb_Stage;
        private Relate.Controls.RelateComboBox cmb_Campaign;
        private Relate.Collection.RelateGroupHeader hd_2;
        private System.Windows.Forms.Panel pnl_Top;
        private Relate.Controls.RelateLabel lbl_Contacts;
        private DevExpress.XtraEditors.RadioGroup rdg_Indexon;
        private Relate.Controls.RelateLookUpCombo cmb_ContactProspect;
        private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
        private Relate.Controls.RelateLabel lbl_AssnToStaff;
        private Relate.Controls.RelateButton btn_ClientInfo;
        private Relate.Collection.RelateGroupHeader hd_5;
        private Relate.Controls.RelateDateEdit cmb_EndDate;
        private System.Windows.Forms.Label lbl_TimeComplete;
        private Relate.Controls.RelateComboBox cmb_EndTime;
        private Relate.Controls.RelateLabel lbl_CommStatus;
        private Relate.Controls.RelateComboBox cmb_CommStatus;
        private Relate.Controls.RelateLabel lbl_CallType;
        private Relate.Controls.RelateLookUpCombo cmb_Supplier;
        private Relate.Controls.RelateLabel lbl_Supplier;
        private Relate.Controls.RelateLookUpCombo cmb_Client;
        private Relate.Controls.RelateLabel lbl_Client;
        private Relate.Controls.RelateComboBox cmb_Contact;
        private Relate.Controls.RelateLabel lbl_Contact;
        private Relate.Controls.RelateLabel lbl_Job;
        private Relate.Controls.RelateLookUpCombo cmb_Job;
        private Relate.Controls.RelateComboBox cmb_CallType;
        private Relate.Controls.RelateTextEdit cmb_FromTo;
        private Relate.Controls.RelateLabel lbl_FromTo;
        private Relate.Controls.RelateLabel lbl_Staff;
        private Relate.Controls.RelateLookUpCombo cmb_Staff;
        private Relate.Controls.RelateComboBox cmb_Priority;
        private System.Windows.Forms.Label lbl_Priority;
        private Relate.Controls.RelateDateEdit cmb_StartDate;
        private Relate.Controls.RelateComboBox cmb_StartTime;
        private System.Windows.Forms.Label lbl_TimeIn;
        private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
        private Relate.Collection.RelateGroupHeader hd_1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarButtonItem tbn_Attachment;
        private DevExpress.XtraBars.BarButtonItem tbn_Print;
        private DevExpress.XtraBars.BarButtonItem tbn_Previous;
        private DevExpress.XtraBars.BarButtonItem tbn_SaveNew;
        private DevExpress.XtraBars.BarButtonItem tbn_Next;
        private DevExpress.XtraBars.BarButtonItem tbn_AddlInfo;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarButtonItem tbn_Communication;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList ils_attachment;
        private string strMailMargeType = "";
        private DataTable dtClientStructure = null;
        private DataTable dtSupplierStructure = null;
        private string strDirection = "";
        /// <summary>
        /// Last visible splitter distance, taken from the registry, or 120 when the stored value
        /// can't be used.
        /// </summary>
        private int intLastSplitPosition = 0;
        private bool boolChanged = false;
        private EmailMessage MailMessage = new EmailMessage();
        /// <summary>
        /// ResizeForm compares this against "Client", "Supplier", "Contact" and "Prospect" to
        /// choose which lookup combos to widen. Any other value, including the initial empty
        /// string, widens none of them.
        /// </summary>
        private string strIndexOn = "";
        public bool boolSaveClick = false;
        /// <summary>
        /// Staff ID passed to the detailed constructor as intId.
        /// </summary>
        private int StaffId = 0;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs only the designer setup. None of the settings, registry state or IDs that the
        /// detailed constructor assigns are set here.
        /// </summary>
        public frm_CommunicationFaxDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// frm_CommunicationFaxDlg constructor
        /// </summary>
        /// <param name="intId">Staff.Id</param>
        /// <param name="strAddEdit">Dialog mode</param>
        /// <param name="strOpenFor">Type the dialog is opened for</param>
        /// <param name="intOpenForID">Id of the record the dialog is opened for</param>
        /// <param name="intCommID">Communication.Id</param>
        public frm_CommunicationFaxDlg(int intId, string strAddEdit, string strOpenFor, int intOpenForID, int intCommID, Communication ComDO, string strDir)
        {
            // Shows the wait cursor while the registry and settings are read. It is set back to
            // Default as the constructor's last step.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The comparison is exact, so any value other than "Yes", including an empty string,
            // hides the folder panel and its show/hide button.
            if (RelateSettings.UseCommFolders != "Yes") // if use comm / company folder is set to no in control panel
            {
                this.splitContainer1.Panel1Collapsed = true;
                this.btn_ShowHide.Visible = false;
            }

            if (RelateSettings.UseCommFolders == "Yes") // if use comm / company folder is set to yes in control panel
            {
                // retrieving from registry the last splitter position flagged
                int intSplitDistance = 0;
                try
                {
                    // A missing key or value comes back as "", and Convert.ToInt32("") throws a
                    // FormatException. Any non-numeric text throws as well. Both cases land in the
                    // catch below and fall back to a width of 120.
                    intSplitDistance = Convert.ToInt32(GetFolderPanelWidthInRegistry("SDistance"));

                    // A stored width of 25 or less means the folders were hidden. For example, a
                    // stored 20 collapses the panel, while a stored 200 restores a 200-pixel
                    // panel.
                    if (intSplitDistance <= 25) // if it was flagged as hidden (25 or less), reflect this
                    {
                        this.splitContainer1.Panel1Collapsed = true;
                        this.splitContainer1.SplitterDistance = 10;
                        this.btn_ShowHide.ToolTip = "Show Folders";
                    }
                    else // else show the folders after restoring the distance
                    {
                        // SplitterDistance throws ArgumentOutOfRangeException if the stored width
                        // doesn't fit the current split container. That also falls through to the
                        // 120 default in the catch.
                        this.splitContainer1.SplitterDistance = intSplitDistance;
                        this.intLastSplitPosition = intSplitDistance;
                        this.btn_ShowHide.ToolTip = "Hide Folders";
                    }
                }
                catch
                {
                    // Fallback when the stored width is missing, not a number, or doesn't fit.
                    this.splitContainer1.SplitterDistance = 120;
                    this.intLastSplitPosition = 120;
                    this.btn_ShowHide.ToolTip = "Hide Folders";
                }

                //retrieving last "Expand All" option
                string strExpandAll = this.GetExpandAllCommInRegistry("AllCommExpandStat");
                // A stored value that is neither "Yes", "No" nor empty leaves the check box in its
                // designer state.
                if (strExpandAll == "Yes") { this.chk_ExpandAllFolders.CheckState = CheckState.Checked; }
                if (strExpandAll == "No" || strExpandAll == "") { this.chk_ExpandAllFolders.CheckState = CheckState.Unchecked; }
                // The handler is attached only after the stored state has been applied, so
                // restoring the check box doesn't expand or collapse the tree. It is attached only
                // when folders are in use.
                this.chk_ExpandAllFolders.CheckStateChanged +=new EventHandler(chk_ExpandAllFolders_CheckStateChanged);
            }

            // With departments turned off, "show all folders" is forced on and locked so the user
            // can't untick it.
            if (RelateSettings.UseDepartment != "Yes") // if use department is not checked in control panel
            {
                this.chk_ShowAllFolders.CheckState = CheckState.Checked;
                this.chk_ShowAllFolders.Enabled = false;
            }

            // retrieving data that is used or created when this form is created  
            this.strAttachmentStore = RelateVariables.AttachmentStore;
            this.strTempDirectory = GetTempDirectory();
            // Direction text from strDir. It is also used in the window title below.
            this.strDirection = strDir;

            this.strMode = strAddEdit;
            this.strType = strOpenFor;
            this.intTypeID = intOpenForID;
            this.intUniqueID = intCommID;
            this.StaffId = intId;

            // The date is 1/1/0001, matching DateTime.MinValue.
            dtNull = new System.DateTime(1, 1, 1);

            // initialize the dialogresult in belonging form as None.
            DlgResult = DialogResult.None;

            objCommData = new Communication();
            // The dialog keeps the communication object handed in as ComDO. The instance created
            // on the line above is not the one it keeps.
            objCommData = ComDO;
            // For example, strDir "In" gives the title "Fax (In)".
            this.Text = "Fax" + " ("+strDir+")";

            // The detail section (campaign, value, stage, weighting, interests) is shown at 67
            // pixels or shrunk to 0. When it is shrunk, its controls lose TabStop so the Tab key
            // doesn't move focus into controls that can't be seen.
            if (RelateFunctions.GetShowDetailFromRegistry("Fax") == "Yes") this.pnl_Hide.Height = 67;
            else
            {
                this.pnl_Hide.Height = 0;
                this.cmb_Campaign.TabStop = false;
                this.txt_CampaignValue.TabStop = false;
                this.cmb_Stage.TabStop = false;
                this.cmb_Weighting.TabStop = false;
                this.cbx_Interests.TabStop = false;
            }

            // Shared counter that goes up by one each time a fax dialog is built through this
            // constructor.
            RelateVariables.gCommFaxDialogOccurance++;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void ResizeForm()
        {
            // Suspending layout lets the many position and width changes below apply as one layout
            // pass at ResumeLayout.
            this.SuspendLayout();

            // ADD is the dialog panel's width beyond a 765-pixel layout. For example, a 900-pixel
            // panel gives ADD 135, so lbl_CallType moves to 501+135 = 636. A narrower panel gives
            // a negative ADD, which shifts controls left and narrows them.
            int ADD = this.pnl_Dialog.Width - 765;

            // hd_1 follows the whole form's width, while the other group headers follow the dialog
            // panel.
            this.hd_1.Width = this.Width;
            this.hd_2.Width = this.pnl_Dialog.Width;
            this.hd_5.Width = this.pnl_Dialog.Width;
            this.relateGroupHeader1.Width = this.pnl_Dialog.Width;
            
            this.lbl_CallType.Left = 501 + ADD;
            this.lbl_CommStatus.Left = 501 + ADD;
            this.lbl_TimeComplete.Left = 501 + ADD;
            this.cmb_CallType.Left = 595 + ADD;
            this.cmb_CommStatus.Left = 595 + ADD;
            this.cmb_EndDate.Left = 595 + ADD;
            this.cmb_EndTime.Left = 684 + ADD;

            this.lbl_TimeIn.Left = 258 + ADD;
            this.lbl_Priority.Left = 258 + ADD;
            this.cmb_StartDate.Left = 320 + ADD;
            this.cmb_Priority.Left = 320 + ADD;
            this.cmb_StartTime.Left = 410 + ADD; 

            this.cmb_FromTo.Width = 170 + ADD;            
            this.cmb_Staff.Width = 170 + ADD;
            this.cmb_AssnToStaff.Width = 170 + ADD;
            
            this.lbl_Stage.Left = 264 + ADD;
            this.lbl_Weighting.Left = 264 + ADD;
            this.cmb_Stage.Left = 320 + ADD;
            this.cmb_Weighting.Left = 320 + ADD; 

            this.lbl_Interests.Left = 504 + ADD;
            this.cbx_Interests.Left = 587 + ADD;
            this.cmb_Campaign.Width = 170 + ADD;
            // Keeps the campaign value box at least 50 wide. For example, ADD -80 would give 20,
            // so 50 is used.
            this.txt_CampaignValue.Width = Math.Max(50, 100 + ADD);

            // The lookup combos take only half the extra width, rounded down. ADD 135 gives
            // floor(67.5) = 67, so 357. ADD -135 gives floor(-67.5) = -68, so 222.
            if (strIndexOn == "Client")
            {                
                this.btn_ClientInfo.Left = 366 + Convert.ToInt32(Math.Floor((double)ADD / 2)); 
                this.cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));
                this.cmb_Client.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));
                this.cmb_Job.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));
            }
            else if (strIndexOn == "Supplier")
            {
                this.cmb_Supplier.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));
                this.cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));                
            }
            else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                this.btn_ClientInfo.Left = 366 + Convert.ToInt32(Math.Floor((double)ADD / 2)); 
                this.cmb_ContactProspect.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));
                this.cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));
                if (strIndexOn == "Prospect" && RelateSettings.PostProspectWIP == "Yes") this.cmb_Job.Width = 290 + Convert.ToInt32(Math.Floor((double)ADD / 2));               
            }

            // The index-on radio group lines up with the right-hand column of combos at 595+ADD.
            this.rdg_Indexon.Left = 595 + ADD;

            this.txt_Subject.Width = 678 + ADD;

            // Select(0, 0) puts the caret at the start of each combo with no text selected.
            cmb_FromTo.Select(0, 0);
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
            cmb_Staff.Select(0, 0);
            cmb_EndTime.Select(0, 0);
            cmb_AssnToStaff.Select(0, 0);

            this.ResumeLayout();
        }

        /// <summary>
        /// Hides the client, job, supplier, contact and contact/prospect lookups and their labels,
        /// and clears their text. Clearing the job text doesn't refill the client, because
        /// cmb_Job_TextChanged ignores blank text.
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
        /// Gets from the registry the folder panel splitter value stored last time.
        /// </summary>
        /// <param name="strFieldName">Field name in registry</param>
        /// <returns>The stored value, or an empty string if not present</returns>
        private string GetFolderPanelWidthInRegistry(string strFieldName)
        {
            // Returns "" when the subkey or the named value doesn't exist. Callers treat that as
            // "nothing stored".
            string strRegistryValue = "";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
            // OpenSubKey opens the key read-only and returns null when the subkey is absent, which
            // the null check below handles.
            Microsoft.Win32.RegistryKey SubKey = rk.OpenSubKey(REG_PATH + @"\SplitterFaxDlg");

            if (SubKey != null)
            {
                // A missing value is reported as an empty string rather than null.
                if (SubKey.GetValue(strFieldName) == null) strRegistryValue = ""; //set flag as default if not present
                else strRegistryValue = SubKey.GetValue(strFieldName).ToString();
            }

            rk.Close();
            return strRegistryValue;
        }

        /// <summary>
        /// Sets the registry key value of the "Expand All" so to be retrieved the next time user comes in.
        /// </summary>
        /// <param name="strFieldName">Field name in registry</param>
        /// <param name="strCheckStatus">field value</param>
        private void SetExpandAllCommInRegistry(string strFieldName, string strCheckStatus)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
            // CreateSubKey opens the subkey for writing and creates it first if it doesn't exist,
            // so saving works the first time. The value is stored as a string, for example "Yes"
            // or "No".
            Microsoft.Win32.RegistryKey ThisSetting = rk.CreateSubKey(REG_PATH + @"\CheckExpandAllBrwNew");
            ThisSetting.SetValue(strFieldName, strCheckStatus);

            rk.Close();
        }

        /// <summary>
        /// Gets from the registry whether the folders were expanded last time.
        /// </summary>
        /// <param name="strFieldName">Field name in registry</param>
        /// <returns>Whether or not folders were expanded</returns>
        private string GetExpandAllCommInRegistry(string strFieldName)
        {
            // Same lookup as GetFolderPanelWidthInRegistry, but under the expand-all subkey. The
            // constructor compares the result with "Yes", "No" and "".
            string strRegistryValue = "";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey SubKey = rk.OpenSubKey(REG_PATH + @"\CheckExpandAllBrwNew");

            if (SubKey != null)
            {
                if (SubKey.GetValue(strFieldName) == null) strRegistryValue = ""; //set flag as default if not present
                else strRegistryValue = SubKey.GetValue(strFieldName).ToString();
            }

            rk.Close();
            return strRegistryValue;
        }

        /// <summary>
        /// Expands or collapses the whole tree to follow the check box, and keeps the node that was
        /// selected before.
        /// </summary>
        private void chk_ExpandAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            // save the treenode that user has selected so it will still be selected after expand.
            TreeNode tnCurrent = this.tvw_Generic.SelectedNode;

            // BeginUpdate and EndUpdate stop the tree from redrawing once per node while all nodes
            // are expanded or collapsed.
            if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
            {
                this.tvw_Generic.BeginUpdate();
                this.tvw_Generic.ExpandAll();
                // After ExpandAll, the previously selected node is selected again and scrolled
                // into view.
                if (tnCurrent != null) { this.tvw_Generic.SelectedNode = tnCurrent; this.tvw_Generic.SelectedNode.EnsureVisible(); }
                this.tvw_Generic.EndUpdate();
            }
            else
            {
                this.tvw_Generic.BeginUpdate();
                this.tvw_Generic.CollapseAll();

                // After CollapseAll, the previously selected node is selected again and expanded
                // by one level, so its direct children stay visible.
                if (tnCurrent != null) { this.tvw_Generic.SelectedNode = tnCurrent; this.tvw_Generic.SelectedNode.Expand(); }
                this.tvw_Generic.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the tree from a flat folder table whose rows link to their parent through
        /// ParentFolderID. The nodes start under an unnamed root that stands for parent ID 0.
        /// </summary>
        private void CreateDefaultFolderTree(TreeView treeView, DataTable dtFolderStructure)
        {
            treeView.Nodes.Clear();

            // create the root manually
            TreeNode treeRootNode = new TreeNode("");
            // Folder rows whose ParentFolderID is 0 become children of this root, which is why its
            // Name is "0".
            treeRootNode.Name = "0";
            treeView.BeginUpdate();

            // The whole tree is built under the root before the root is added to the TreeView.
            AddChildNodes(treeRootNode, 0, dtFolderStructure);
            treeView.Nodes.Add(treeRootNode);

            TreeNode tnCurrent = treeView.SelectedNode;

            // The same expand rule as the check box handler is applied straight after the tree is
            // built.
            if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
            {
                treeView.ExpandAll();

                if (tnCurrent != null) { treeView.SelectedNode = tnCurrent; treeView.SelectedNode.EnsureVisible(); }
            }
            else
            {
                treeView.CollapseAll();
                // With no selection, the root is selected and expanded so the top-level folders
                // appear.
                if (tnCurrent == null) treeView.SelectedNode = treeRootNode;
                else treeView.SelectedNode = tnCurrent;
                treeView.SelectedNode.Expand();
                treeView.SelectedNode.EnsureVisible();
            }

            treeView.EndUpdate();
        }

        private void AddChildNodes(TreeNode tnRoot, int parentId, DataTable dtClientFolderStructure)
        {
            // Filters rows with a DataTable expression such as "ParentFolderID=3". The recursion
            // goes as deep as the folders are nested. The table must form a tree: a folder that is
            // its own ancestor would recurse without end.
            DataRow[] rows = dtClientFolderStructure.Select("ParentFolderID=" + parentId);

            for (int i = 0; i < rows.Length; i++)
            {
                DataRow row = rows[i];
                TreeNode node = new TreeNode(row["FolderDesc"].ToString());
                // Each node's Name holds its FolderID as text, following the same convention as
                // the root's "0".
                node.Name = Convert.ToInt32(row["FolderID"]).ToString();
                tnRoot.Nodes.Add(node);
                // Recursing with this row's FolderID attaches its child folders beneath the node
                // just added, depth first.
                AddChildNodes(node, Convert.ToInt32(row["FolderID"]), dtClientFolderStructure);
            }
        }

        /// <summary>
        /// When the job text changes, fills the client combo with the owning client of the selected
        /// job.
        /// </summary>
        private void cmb_Job_TextChanged(object sender, EventArgs e)
        {
            string strJob = "";
            int intJobID = 0;
            int intClientID = 0;

            // Blank job text leaves the client combo as it is.
            if (cmb_Job.Text.Trim() != "")
            {
                strJob = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
                // The code taken from the displayed job text is turned into the Job ID, and that
                // ID into the job's ClientID.
                intJobID = RelateFunctions.GetID("Job", "Code", strJob);
                intClientID = RelateFunctions.GetClientID("Job", "ClientID", intJobID);
                cmb_Client.Text = cmb_Client.Text = GetClientNameCode(intClientID).Trim();
            }
        }

        /// <summary>
        /// Builds the client's display text as "Name [Code]", or just the name when the code is
        /// blank. For example, name "Alpha" with code "A01" gives "Alpha [A01]".
        /// </summary>
        private string GetClientNameCode(int intClientID)
        {
            string strNameCode = "";
            string strClientName = "";

            try
            {
                SqlConnection myConnection = new SqlConnection(RelateVariables.ConnectionString);
                if (myConnection.State == ConnectionState.Open) myConnection.Close();
                myConnection.Open();
                // The client ID is passed as a parameter. The left join still returns a client
                // that has no Name row. Its name then reads as "", so code "A01" alone gives "
                // [A01]", which is trimmed to "[A01]".
                SqlCommand myCommand = new SqlCommand("Select C.Code as ClientCode,N.Name as ClientName from Client C Left Join Name N on N.ID = C.NameID Where C.ID = @ClientID", myConnection);
                myCommand.Parameters.AddWithValue("@ClientID", intClientID);
                SqlDataReader myReader = myCommand.ExecuteReader();

                // No matching client leaves strNameCode empty.
                if (myReader.Read())
                {
                    strClientName = myReader["ClientName"].ToString().Trim();
                    if (myReader["ClientCode"].ToString().Trim().Length > 0)
                    {
                        strNameCode = strClientName + " [" + myReader["ClientCode"].ToString().Trim() + "]";
                    }
                    else
                    {
                        strNameCode = strClientName.Trim();
                    }
                }
                myReader.Close();
                myCommand.Dispose();
                myConnection.Close();
            }
            catch (Exception)
            {
            }

            // If any exception is caught before the name is built, strNameCode is still empty, so
            // "" is returned.
            return strNameCode.Trim();
        }
    }
}
