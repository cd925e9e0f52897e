/*
 * Shows and edits one communication memo held in a Communication object, with an optional folder
 * tree in the left panel of a split container. The constructor reads global settings and stored
 * registry values to decide whether folders show, how wide their panel is, whether they start
 * expanded and whether the campaign detail strip is visible. PopulateData fetches a record by ID
 * and hands it to SetValueToControls, which fills the controls and works out whether the memo is
 * indexed on a client, contact, prospect or supplier. It then selects the matching folder, or a
 * default one. When the client text is edited, GetClientID and IsClient turn a "Name [Code]"
 * string back into a client ID, and the contact, job list and folder selection are refreshed.
 * boolReturn and boolChanged are shared flags: the first makes the client handler do nothing, and
 * the second marks edits since the last load.
 */
namespace NorbeLor
{
    using System;
    using System.Data.SqlClient;
    using DevExpress.XtraEditors;
    using DevExpress.XtraBars;
    using System.Windows.Forms;
    using System.Data;
    using System.Drawing;
    using Relate.Controls;
    using Relate.Collection;
    using VelroZo;
    using DevExpress.Utils;
    using Microsoft.Win32;
    using DevExpress.XtraEditors.Controls;

    public partial class frm_CommunicationNoteDlg : frm_Master
    {
        private const string REG_PATH = @"Software\Northwind Labs\NorbeLor\";
        
        #region User-Defined variables
        public bool boolSaveClick = false;
        private VelroZo.Communication objCommData;			// this class object is used to retrieve latest data from the recordset.
        #endregion

        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        /// <summary>
        /// Replaced with a new empty table each time the client branch of SetValueToControls builds
        /// the folder tree.
        /// </summary>
        private DataTable dtClientStructure = null;
        private DataTable dtSupplierStructure = null;
        #region "Globlal Variables"
        /// <summary>
        /// Set in the constructor to 1 January of year 1, which is the same moment as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime dtNull;
        private System.Windows.Forms.DialogResult DlgResult;
        /// <summary>
        /// The value "View" makes PopulateData set the form read-only, and stops the client handler
        /// from picking the first job on its own.
        /// </summary>
        private string strMode;
        private string strType;
        private int intTypeID;
        /// <summary>
        /// Holds the communication ID passed in as intCommID.
        /// </summary>
        private int intUniqueID;
        /// <summary>
        /// Set true by every pass of the client text handler that gets past its early returns, and
        /// set back to false as the last step of SetValueToControls.
        /// </summary>
        private bool boolChanged;
        /// <summary>
        /// While true, cmb_Client_TextChanged returns at once, so setting the client text does not
        /// resolve an ID or rebuild the job and folder controls.
        /// </summary>
        private bool boolReturn = false;
        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;
        private DevExpress.Utils.ImageCollection ils_phone;
        private SplitContainer splitContainer1;
        private Panel pnl_Folder;
        private Panel pnl_TreeView;
        private TreeView tvw_Generic;
        private Panel pnl_FolderFooter;
        private Label lbl_FolderFooter;
        private Panel pnl_ShowFolders;
        private RelateCheckEdit chk_ExpandAllFolders;
        private RelateCheckEdit chk_ShowAllFolders;
        private Panel pnl_Dialog;
        private Panel pnl_Editor;
        private RichTextBox red_Print;
        private Panel pnl_Subject;
        private RelateGroupHeader relateGroupHeader1;
        private RelateTextEdit txt_Subject;
        private Label lbl_Subject;
        private Panel pnl_Hide;
        private RelateFloatEdit txt_CampaignValue;
        private Label lbl_CampaignValue;
        private RelateLabel lbl_Interests;
        private RelateLabel lbl_Campaign;
        private Label lbl_Weighting;
        private Label lbl_Stage;
        private RelateCheckList cbx_Interests;
        private RelateComboBox cmb_Weighting;
        private RelateComboBox cmb_Stage;
        private RelateComboBox cmb_Campaign;
        private RelateGroupHeader hd_2;
        private Panel pnl_Top;
        private RelateLabel lbl_Contacts;
        private DevExpress.XtraEditors.RadioGroup rdg_Indexon;
        private RelateLookUpCombo cmb_ContactProspect;
        private RelateLookUpCombo cmb_AssnToStaff;
        private RelateLabel lbl_AssnToStaff;
        private RelateButton btn_ClientInfo;
        private RelateGroupHeader hd_5;
        private RelateLabel lbl_Staff;
        private RelateLookUpCombo cmb_Staff;
        private RelateDateEdit cmb_EndDate;
        private RelateLabel lbl_CommStatus;
        private RelateComboBox cmb_CommStatus;
        private RelateLabel lbl_CallType;
        private RelateComboBox cmb_CallType;
        private Label lbl_TimeComplete;
        private RelateComboBox cmb_EndTime;
        private RelateLookUpCombo cmb_Supplier;
        private RelateLabel lbl_Supplier;
        private RelateLookUpCombo cmb_Client;
        private RelateLabel lbl_Client;
        private RelateComboBox cmb_Contact;
        private RelateLabel lbl_Contact;
        private RelateLabel lbl_Job;
        private RelateLookUpCombo cmb_Job;
        private RelateComboBox cmb_Priority;
        private Label lbl_Priority;
        private RelateDateEdit cmb_StartDate;
        private RelateComboBox cmb_StartTime;
        private Label lbl_TimeIn;
        private SimpleButton btn_ShowHide;
        private RelateGroupHeader hd_1;
        private BarDockControl barDockControl3;
        private BarDockControl barDockControl4;
        private BarDockControl barDockControl2;
        private BarDockControl barDockControl1;
        private BarButtonItem tbn_SaveClose;
        private BarButtonItem tbn_Print;
        private BarButtonItem tbn_Previous;
        private BarButtonItem tbn_SaveNew;
        private BarButtonItem tbn_Communication;
        private BarButtonItem tbn_Next;
        private BarButtonItem tbn_AddlInfo;
        private int intFirstChar = 0;
        /// <summary>
        /// The splitter distance last applied from the registry, or the 120 pixel fallback; it
        /// stays 0 when the folder panel starts hidden.
        /// </summary>
        private int intLastSplitPosition = 0;
        private ImageList imageList1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The entity the memo is filed against: "Client", "Contact", "Prospect" or "Supplier". It
        /// is empty until SetValueToControls sets it, and it chooses which folder tree is built and
        /// which radio index is selected.
        /// </summary>
        private string strIndexOn = "";
        private int intCID = 0;
        /// <summary>
        /// The staff ID passed in as intId; PopulateData passes it to MakeRead when a record is
        /// opened.
        /// </summary>
        private int StaffID = 0;

	    /// <summary>
	    /// Only builds the controls. Mode, IDs, settings and objCommData keep their defaults, so
	    /// the data methods need the constructor with parameters.
	    /// </summary>
	    public frm_CommunicationNoteDlg()
        {
	        InitializeComponent();	
        }
        /// <summary>
        /// Constructor Function of SYS-33-Communications Dialog
        /// </summary>
        public frm_CommunicationNoteDlg(int intId, string strAddEdit, string strOpenFor, int intOpenForID, int intCommID, VelroZo.Communication ComDO)
        {
            // The wait cursor covers control creation and the registry reads, and is put back to
            // the default cursor as the last step of the constructor.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            // Any setting value other than exactly "Yes" collapses the folder panel and hides the
            // show/hide button, so the tree never appears.
            if (RelateSettings.UseCommFolders != "Yes")
            {
                splitContainer1.Panel1Collapsed = true;
                btn_ShowHide.Visible = false;
            }
            if (RelateSettings.UseCommFolders == "Yes")
            {
                int intSDistance = 0;
                try
                {
                    // If the stored width does not convert to an int, the catch opens the panel at
                    // 120 pixels with a Hide Folders tooltip.
                    intSDistance = Convert.ToInt32(GetFolderPanelWidthInRegistry("SDistance"));
                    // A width of 25 or less counts as hidden. For example, a stored "20" collapses
                    // the panel with a 10 pixel distance, while "200" opens it at 200 and records
                    // 200 in intLastSplitPosition.
                    if (intSDistance <= 25)
                    {
                        splitContainer1.Panel1Collapsed = true;
                        splitContainer1.SplitterDistance = 10;
                        btn_ShowHide.ToolTip = "Show Folders";
                    }
                    else
                    {
                        splitContainer1.SplitterDistance = intSDistance;
                        intLastSplitPosition = intSDistance;
                        btn_ShowHide.ToolTip = "Hide Folders";
                    }
                }
                catch
                {
                    splitContainer1.SplitterDistance = 120;
                    intLastSplitPosition = 120;
                    btn_ShowHide.ToolTip = "Hide Folders";
                }
                // "Yes" checks expand-all, and "No" or an empty value unchecks it; any other value
                // leaves the designer's state in place.
                string strExpandState = GetExpandAllCommInRegistry("AllCommExpandStat");
                if (strExpandState == "Yes")
                {
                    chk_ExpandAllFolders.CheckState = CheckState.Checked;
                }
                if (strExpandState == "No" || strExpandState == "")
                {
                    chk_ExpandAllFolders.CheckState = CheckState.Unchecked;
                }
                // The handler is attached only after the starting state is set, so setting that
                // state from the registry does not run an expand or collapse.
                chk_ExpandAllFolders.CheckStateChanged += new EventHandler(chk_ExpandAllFolders_CheckStateChanged);
            }
            // Without departments, Show All Folders is forced on and locked so the user cannot
            // narrow the tree.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;
            }

	        strMode = strAddEdit;
	        strType = strOpenFor;
	        intTypeID = intOpenForID;
	        intUniqueID = intCommID;
            this.StaffID = intId;
	        this.dtNull = new DateTime(1, 1, 1);
	        this.DlgResult = System.Windows.Forms.DialogResult.None;
	        // The caller's ComDO replaces this new object on the next line, so all later fetches
	        // and reads use ComDO.
	        this.objCommData = new VelroZo.Communication();
            this.objCommData = ComDO;
            this.Text = "Memos";
            // The stored "Memo" value "Yes" shows the campaign strip at 67 pixels. Otherwise the
            // strip gets zero height and its five inputs leave the tab order, so Tab does not move
            // focus into fields that cannot be seen.
            if (RelateFunctions.GetShowDetailFromRegistry("Memo") == "Yes") pnl_Hide.Height = 67;
            else
            {
                pnl_Hide.Height = 0; 
                cmb_Campaign.TabStop = false;
                txt_CampaignValue.TabStop = false;
                cmb_Stage.TabStop = false;
                cmb_Weighting.TabStop = false;
                cbx_Interests.TabStop = false;
            }
            // Raises a global count every time this full constructor runs.
            RelateVariables.gCommNoteDialogOccurance++;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Keeps the user's place in the tree when switching modes. The selected node is
        /// remembered, all nodes are expanded or collapsed, and then the node is selected again:
        /// scrolled into view after expanding, or opened itself after collapsing so its children
        /// still show. BeginUpdate and EndUpdate hold back repainting during the bulk change.
        /// </summary>
        private void chk_ExpandAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            TreeNode oCurrentSelectedNode = tvw_Generic.SelectedNode;
            if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.ExpandAll();
                if (oCurrentSelectedNode != null)
                {
                    tvw_Generic.SelectedNode = oCurrentSelectedNode;
                    tvw_Generic.SelectedNode.EnsureVisible();
                }
                tvw_Generic.EndUpdate();
            }
            else
            {
                tvw_Generic.BeginUpdate();
                tvw_Generic.CollapseAll();
                if (oCurrentSelectedNode != null)
                {
                    tvw_Generic.SelectedNode = oCurrentSelectedNode;
                    tvw_Generic.SelectedNode.Expand();
                }
                tvw_Generic.EndUpdate();
            }
        }

	    private bool PopulateData(int i_UniqueID){
		    //populates data for a specified communication
		    //if error, then return false
		    this.objCommData.ID = i_UniqueID;
		    // FetchData fills objCommData from the ID set above. On failure the controls are left
		    // as they are, and the object's ErrorMsg is shown under the title "Open a
		    // Communications".
		    if (objCommData.FetchData()){
			    SetValueToControls();
			    if (this.strMode == "View"){
				    RelateFunctions.MakeReadOnly(this, false);    //make the fields readonly
			    }
                // Marks the record read for the staff member passed to the constructor. This
                // happens in View mode too, and only after the controls are filled.
                objCommData.MakeRead("Y", StaffID);

                return true;
		    }
		    else{
			    RelateMessage.ShowException("Open a Communications", this.objCommData.ErrorMsg);
			    return false;
		    }
	    }

	    /// <summary>
	    /// strServicesPos is a comma-separated list of Service IDs. The checklist is rebuilt from
	    /// the Service table with every item unchecked, then each ID is looked up to its
	    /// Description and each item whose Value equals that text is checked. For example, "3, ,7"
	    /// skips the blank middle entry and checks the items for services 3 and 7.
	    /// </summary>
	    private void RefreshServiceList(string strServicesPos)
	    {
		    RelateFunctions.PopulateCheckedListBox(this.cbx_Interests, "Service", "Description");
		    string strService = "";
		    string[] strServiceInterest=null;
		    int intRow;

		    for (intRow = 0; intRow <= cbx_Interests.Items.Count - 1; intRow++){
			    this.cbx_Interests.SetItemCheckState(intRow, CheckState.Unchecked);
		    }

		    strServiceInterest = strServicesPos.Split(',');
		    foreach (string oStrServicePos in strServiceInterest){
			    if (oStrServicePos.Trim().Length > 0){
				    strService = RelateFunctions.GetString("Service", "Description", Convert.ToInt32(oStrServicePos.Trim()));
				    // An ID whose description comes back blank checks nothing.
				    if (strService.Trim() != ""){
					    foreach (CheckedListBoxItem item in cbx_Interests.Items) {
						    if (item.Value.Equals(strService) == true) {
							    item.CheckState = System.Windows.Forms.CheckState.Checked;
						    }
					    }
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// The tag search is case-sensitive, so a body that contains only "&lt;html&gt;" or
	    /// "&lt;body&gt;" in lower case returns false and is not run through the HTML converter.
	    /// </summary>
	    private bool CheckTEXT(string str)
	    {
		    int rtn;
		    int rtn1;
		    // IndexOf searches the whole string, so a tag ending at the end of the string is
		    // found and an empty string simply gives no match.
		    rtn = str.IndexOf("<HTML>");
		    rtn1 = str.IndexOf("<BODY>");
		    if ((rtn == -1) && (rtn1 == -1)){
			    return false;
		    }
		    else{
			    return true;
		    }
	    }

	    /// <summary>
	    /// Resolves the typed client and rebuilds the dependent controls. A resolved ID fills the
	    /// contact from the client's Contact1 and enables the Communication button. The job list
	    /// opens only when IsClient also matches a bracketed code. With folders on, the client
	    /// folder is selected. Empty or unresolved text disables the tree, hides the footer, clears
	    /// and locks the job and disables the button. boolChanged is set at the end of every path
	    /// past the early returns.
	    /// </summary>
	    private void cmb_Client_TextChanged(object sender, System.EventArgs e)
	    {
		    if (this.boolReturn){
			    return;
		    }
		    if (this.cmb_Client.ReadOnly){
			    return;
		    }
		    string strText = this.cmb_Client.Text.Trim();
		    if (strText.Length > 0){
			    // objCommData.ClientID is overwritten on every change, and becomes 0 when the text
			    // matches no client.
			    objCommData.ClientID = GetClientID(strText);
			    if (objCommData.ClientID > 0){
				    this.cmb_Contact.Text = RelateFunctions.GetString("Client", "Contact1", objCommData.ClientID, "ID").Trim();
				    this.tbn_Communication.Enabled = true;
				    if (IsClient(strText)){
					    RelateFunctions.MakeEnabled(this.cmb_Job, true);
					    bool Ret = RelateFunctions.PopulateDescLookUpCombo(this.cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
					    // The non-short-circuit & evaluates all three operands. The first job is
					    // picked only when the list filled, the form is not in View mode and no
					    // job text is already present.
					    if (Ret & (strMode != "View") & cmb_Job.Text.Length == 0){
						    cmb_Job.ItemIndex = 0;
					    }
				    }
				    else{
					    this.cmb_Job.Text = "";
					    RelateFunctions.MakeReadOnly(this.cmb_Job, true);
					    this.lbl_Job.ReadOnly = true;
				    }
				    string IndexVal;
				    TreeNode[] nodes;
				    if (RelateSettings.UseCommFolders == "Yes"){
					    IndexVal = this.PopulateTreeView("Client");
					    // A key of "0" falls back to the global default client folder ID. If that
					    // conversion throws, the key stays "0".
					    if (IndexVal == "0"){
						    try { IndexVal = Convert.ToString(RelateVariables.DefClientFolderID); }
						    catch { IndexVal = "0"; }
					    }
					    nodes = this.tvw_Generic.Nodes.Find(IndexVal, true);
					    if (nodes.Length > 0){
						    this.tvw_Generic.SelectedNode = nodes[0];
						    // A selected node named "0" hides the footer; any other node shows its
						    // full path.
						    if (this.tvw_Generic.SelectedNode.Name == "0"){
							    this.pnl_FolderFooter.Visible = false;
						    }
						    else{
							    this.pnl_FolderFooter.Visible = true;
							    // FullPath joins node texts from the root with the tree's path
							    // separator, which is a backslash by default. For example, a
							    // "Projects" node under "Clients" gives "Clients\Projects".
							    lbl_FolderFooter.Text = "This Communication has been indexed into " + this.tvw_Generic.SelectedNode.FullPath + " folder.";
						    }
						    // The tree is enabled only when a node for the key was found.
						    // Otherwise it keeps its earlier enabled state.
						    this.tvw_Generic.Enabled = true;
					    }
				    }
			    }
			    else{
				    this.tvw_Generic.Enabled = false;
				    this.pnl_FolderFooter.Visible = false;
				    this.cmb_Job.Text = "";
				    RelateFunctions.MakeReadOnly(this.cmb_Job, true);
				    this.lbl_Job.ReadOnly = true;
				    this.tbn_Communication.Enabled = false;
			    }
		    }
		    else{
			    this.tvw_Generic.Enabled = false;
			    this.pnl_FolderFooter.Visible = false;
			    this.cmb_Job.Text = "";
			    RelateFunctions.MakeReadOnly(this.cmb_Job, true);
			    this.lbl_Job.ReadOnly = true;
			    this.tbn_Communication.Enabled = false;
		    }
		    boolChanged = true;
	    }

        /// <summary>
        /// Rebuilds the tree for the current index type and selects the returned key again.
        /// Contacts and prospects share the client tree, and suppliers get the supplier tree.
        /// </summary>
        private void chk_ShowAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            string strRetVal = "";
            if (strIndexOn == "Client" || strIndexOn == "Contact" || strIndexOn == "Prospect") strRetVal = PopulateTreeView("Client");
            if (strIndexOn == "Supplier") strRetVal = PopulateTreeView(strIndexOn);
            TreeNode[] node = tvw_Generic.Nodes.Find(strRetVal,true);
            if (node.Length > 0) tvw_Generic.SelectedNode = node[0];
        }

        /// <summary>
        /// Makes the job drive the client: the job code is taken from the combo text, then mapped
        /// to the job ID, then to that job's client, and the client's "Name [Code]" is written into
        /// the client combo. Clearing the job text leaves the client unchanged.
        /// </summary>
        private void cmb_Job_TextChanged(object sender, EventArgs e)
        {
            string strJobCode = "";
            int intJobID = 0;
            int intClientID = 0;
            if (cmb_Job.Text.Trim() != "")
            {
                // In the Architects layout the client combo is read-only, so
                // cmb_Client_TextChanged, if attached, returns at its ReadOnly check when this
                // text is set.
                strJobCode = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
                intJobID = RelateFunctions.GetID("Job", "Code", strJobCode);
                intClientID = RelateFunctions.GetClientID("Job", "ClientID", intJobID);
                cmb_Client.Text = cmb_Client.Text = GetClientNameCode(intClientID).Trim();
            }
        }

        /// <summary>
        /// Returns "Name [Code]" for a client, or just the name when the code is blank. It returns
        /// "" when there is no row or when any exception is swallowed. For example, the name
        /// "Harbour Works" with code "HW1" gives "Harbour Works [HW1]". Because of the left join, a
        /// client with no Name row but code "HW1" gives " [HW1]", which the final Trim turns into
        /// "[HW1]".
        /// </summary>
        private string GetClientNameCode(int intClientID)
        {
            string strRetVal = "";
            string strClientName = "";
            try
            {
                SqlConnection cnRelate = new SqlConnection(RelateVariables.ConnectionString);
                if (cnRelate.State == ConnectionState.Open) cnRelate.Close();
                cnRelate.Open();
                SqlCommand sqlCmd = new SqlCommand("Select C.Code as ClientCode,N.Name as ClientName from Client C Left Join Name N on N.ID = C.NameID Where C.ID = " + intClientID.ToString().Trim(), cnRelate);
                SqlDataReader rdrRelate = sqlCmd.ExecuteReader();
                if (rdrRelate.Read())
                {
                    strClientName = rdrRelate["ClientName"].ToString().Trim();
                    if (rdrRelate["ClientCode"].ToString().Trim().Length > 0)
                    {
                        strRetVal = strClientName + " [" + rdrRelate["ClientCode"].ToString().Trim() + "]";
                    }
                    else
                    {
                        strRetVal = strClientName.Trim();
                    }
                }
                rdrRelate.Close();
                sqlCmd.Dispose();
                cnRelate.Close();
            }
            catch (Exception) { }
            return strRetVal.Trim();
        }

        /// <summary>
        /// Only for the "Architects" registration type: Job moves above Client, the job list is
        /// filled with every job, and the job handler is attached so that choosing a job sets the
        /// client. The client combo and the index radio group are then locked, and the client-info
        /// button is hidden.
        /// </summary>
        private void ChangeClientJobLocation()
        {
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                lbl_Job.Location = new Point(12, 95);
                cmb_Job.Location = new Point(83, 91);
                RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
                this.cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);
                lbl_Client.Location = new Point(12, 117);
                cmb_Client.Location = new Point(83, 114);
                lbl_Client.ReadOnly = true;
                cmb_Client.ReadOnly = true;
                rdg_Indexon.Enabled = false;
                btn_ClientInfo.Visible = false;
            }
        }

        private void SetValueToControls()
        {
            // IndexOf returns -1 for a priority that is not in the list, which leaves no item
            // selected.
            this.cmb_Priority.SelectedIndex = this.cmb_Priority.Items.IndexOf(objCommData.Priority.Trim());
            //There is few more fields to be initialized in the dialog box. Assign them. 
            if (this.objCommData.CampaignID > -1)
            {
                this.cmb_Campaign.Text = this.objCommData.CampaignName;
            }
            else this.cmb_Campaign.Text = "";
            this.cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", this.objCommData.StaffID);
            // An AssignToID of 0 or less clears the assignee instead of looking up staff.
            if (objCommData.AssignToID > 0) this.cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.AssignToID);
            else cmb_AssnToStaff.Text = "";
            this.txt_CampaignValue.dblValue = this.objCommData.CampaignValue;

            this.cmb_Stage.Text = this.objCommData.Stage;
            this.cmb_Weighting.Text = this.objCommData.Weighting;

            RefreshServiceList(this.objCommData.Interest);

            try
            { 
                // The stored body becomes plain text either way. When PlainText is "N" it is
                // always converted and trimmed. Otherwise it is converted, untrimmed, only when
                // CheckTEXT finds an HTML or BODY tag. Any exception here is swallowed, leaving
                // whatever text the editor held at that point.
                if (this.objCommData.PlainText == "N")
                {
                    this.red_Print.Text = RelateFunctions.ChangeHTMLtoTEXT(this.objCommData.Body);
                    this.objCommData.Body = this.red_Print.Text.Trim();
                }
                else
                {
                    if (this.CheckTEXT(this.objCommData.Body))
                    {
                        this.red_Print.Text = RelateFunctions.ChangeHTMLtoTEXT(this.objCommData.Body);
                        this.objCommData.Body = this.red_Print.Text;
                    }
                }
                this.red_Print.Text = this.objCommData.Body;
            }
            catch { }

            this.cmb_StartDate.Date = this.objCommData.StartDate;
            this.cmb_StartTime.Text = this.objCommData.StartTime.ToString();
            this.txt_Subject.Text = this.objCommData.Subject;
            this.cmb_Contact.Text = this.objCommData.Contact;
            this.cmb_CallType.Text = this.objCommData.CallType;
            this.cmb_CommStatus.Text = this.objCommData.CommStatus;

            // "Completed" shows EndDate in the end-date control; every other status shows
            // FollowupDate there instead. The end time comes from EndTime in both cases.
            if (objCommData.CommStatus == "Completed")
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                this.cmb_EndDate.Date = this.objCommData.EndDate;
                this.cmb_EndTime.Text = this.objCommData.EndTime.ToString();
            }
            else
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                this.cmb_EndDate.Date = this.objCommData.FollowupDate;
                this.cmb_EndTime.Text = this.objCommData.EndTime.ToString();
            }
            // This check reads the combo's text rather than the object's status, so an empty
            // status disables both end controls after they are filled.
            if (cmb_CommStatus.Text == "") {
                cmb_EndDate.Enabled = false;
                cmb_EndTime.Enabled = false; 
            }

            // This local shadows the strType field, so the field set by the constructor stays
            // unchanged.
            string strType;
            // The client's ClientType, when not blank, becomes the index type. Otherwise a
            // supplier ID chooses "Supplier". strIndexOn is not cleared first, so a value from an
            // earlier load stays when neither ID applies, and it falls back to "Client" only if it
            // is still empty.
            if (objCommData.ClientID > 0)
            {
                strType = RelateFunctions.GetString("Client", "ClientType", objCommData.ClientID).Trim();
                if (strType != "")
                {
                    this.strIndexOn = strType;
                }
            }
            else
            {
                if (objCommData.SupplierID > 0)
                {
                    this.strIndexOn = "Supplier";
                }
            }
            if (this.strIndexOn == "") this.strIndexOn = "Client";
            // Radio indexes 0 to 3 follow Client, Contact, Prospect and Supplier. A ClientType
            // outside these four leaves the radio group as it is and skips every branch below.
            if (this.strIndexOn == "Client") this.rdg_Indexon.SelectedIndex = 0;
            else if (this.strIndexOn == "Contact") this.rdg_Indexon.SelectedIndex = 1;
            else if (this.strIndexOn == "Prospect") this.rdg_Indexon.SelectedIndex = 2;
            else if (this.strIndexOn == "Supplier") this.rdg_Indexon.SelectedIndex = 3;

            if (this.strIndexOn == "Client")
            {
                if (objCommData.ClientID > 0)
                {
                    // GetClientNameWithCode supplies the display text. IsClient is then true only
                    // if that text ends in a bracketed code that resolves to a client.
                    this.cmb_Client.Text = objCommData.GetClientNameWithCode();
                    this.tbn_Communication.Enabled = true;
                    if (IsClient(this.cmb_Client.Text))
                    {
                        RelateFunctions.MakeEnabled(this.cmb_Job, true);
                        RelateFunctions.PopulateDescLookUpCombo(this.cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                        if (objCommData.JobID > 0) this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                        else this.cmb_Job.Text = "";
                    }
                    else{
                        this.cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(this.cmb_Job, true);
                        this.lbl_Job.ReadOnly = true;
                    }
                    if (RelateSettings.UseCommFolders == "Yes"){
                        VelroZo.FolderInfo folderInfo = new VelroZo.FolderInfo();
                        folderInfo.ConnStr = RelateVariables.ConnectionString;
                        dtClientStructure = new DataTable();
                        string strIndexVal = this.PopulateTreeView("Client");
                        TreeNode[] nodes = tvw_Generic.Nodes.Find(strIndexVal, true);
                        if (nodes.Length > 0){
                            this.tvw_Generic.Enabled = true;
                            this.tvw_Generic.SelectedNode = nodes[0];
                        }
                        else{
                            // If the stored folder key is not found, the configured default folder
                            // is used. For example, a default of 12 with a node keyed "12" selects
                            // that node, enables the tree and shows its path in the footer.
                            string strDefFolderID = "";
                            try { strDefFolderID = Convert.ToString(RelateVariables.DefClientFolderID); }
                            catch { strDefFolderID = "0"; }
                            nodes = tvw_Generic.Nodes.Find(strDefFolderID, true);
                            // If the default folder ID is not in the tree, nothing is selected and
                            // the tree is disabled as for the root key. The same holds for the
                            // supplier and contact/prospect branches below.
                            if (nodes.Length > 0) this.tvw_Generic.SelectedNode = nodes[0];
                            if (strDefFolderID == "0" || nodes.Length == 0){
                                this.tvw_Generic.Enabled = false;
                                this.pnl_FolderFooter.Visible = false;
                            }
                            else{
                                this.tvw_Generic.Enabled = true;
                                this.pnl_FolderFooter.Visible = true;
                                this.lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                    // A stored contact name replaces whatever contact the client lookup may have
                    // set.
                    if (objCommData.Contact.Length > 0) this.cmb_Contact.Text = objCommData.Contact;
                }else{
                    this.cmb_Client.Text = "";
                    this.cmb_Job.Text = "";
                    RelateFunctions.MakeReadOnly(this.cmb_Job, true);
                    this.lbl_Job.ReadOnly = true;
                    this.tbn_Communication.Enabled = false;
                }
            }else if (this.strIndexOn == "Supplier"){
                if (objCommData.SupplierID > 0)
                {
                    this.cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
                    if (RelateSettings.UseCommFolders == "Yes"){
                        string strIndexVal = this.PopulateTreeView("Supplier");
                        TreeNode[] nodes = tvw_Generic.Nodes.Find(strIndexVal, true);
                        if (nodes.Length > 0)
                        {
                            this.tvw_Generic.Enabled = true;
                            this.tvw_Generic.SelectedNode = nodes[0];
                        }
                        else{
                            string strDefFolderID = "";
                            try { strDefFolderID = Convert.ToString(RelateVariables.DefSupplierFolderID); }
                            catch { strDefFolderID = "0"; }
                            nodes = tvw_Generic.Nodes.Find(strDefFolderID, true);
                            if (nodes.Length > 0) this.tvw_Generic.SelectedNode = nodes[0];
                            if (strDefFolderID == "0" || nodes.Length == 0){
                                this.tvw_Generic.Enabled = false;
                                this.pnl_FolderFooter.Visible = false;
                            }else{
                                this.tvw_Generic.Enabled = true;
                                this.pnl_FolderFooter.Visible = true;
                                this.lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                    if (objCommData.Contact.Length > 0) this.cmb_Contact.Text = objCommData.Contact;
                }
                else this.cmb_Supplier.Text = "";
                // Suppliers always leave the Communication button disabled, whether or not a
                // supplier is set.
                this.tbn_Communication.Enabled = false;
            }
            else if (this.strIndexOn == "Contact" || this.strIndexOn == "Prospect"){
                if (objCommData.ClientID > 0){
                    // An empty code field is passed, so the lookup text is built from the Name
                    // column alone.
                    this.cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", this.objCommData.ClientID);
                    // Only when prospect WIP posting is on do prospects get the description part
                    // of their text and a job list filtered to their client ID.
                    if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect"){
                        this.cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text);
                        RelateFunctions.MakeEnabled(this.cmb_Job, true);
                        RelateFunctions.PopulateDescLookUpCombo(this.cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                        if (objCommData.JobID > 0) this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                        else this.cmb_Job.Text = "";
                    }
                    this.tbn_Communication.Enabled = true;
                    if (RelateSettings.UseCommFolders == "Yes"){
                        string strIndexVal = this.PopulateTreeView("Client");
                        TreeNode[] nodes = tvw_Generic.Nodes.Find(strIndexVal, true);
                        if (nodes.Length > 0){
                            this.tvw_Generic.Enabled = true;
                            this.tvw_Generic.SelectedNode = nodes[0];
                        }
                        else{
                            string strDefFolderID = "";
                            try { strDefFolderID = Convert.ToString(RelateVariables.DefClientFolderID); }
                            catch { strDefFolderID = "0"; }
                            nodes = tvw_Generic.Nodes.Find(strDefFolderID, true);
                            if (nodes.Length > 0) this.tvw_Generic.SelectedNode = nodes[0];
                            if (strDefFolderID == "0" || nodes.Length == 0){
                                this.tvw_Generic.Enabled = false;
                                this.pnl_FolderFooter.Visible = false;
                            }else{
                                this.tvw_Generic.Enabled = true;
                                this.pnl_FolderFooter.Visible = true;
                                this.lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                    if(objCommData.Contact.Length > 0) this.cmb_Contact.Text = objCommData.Contact;
                }
                else{
                    this.cmb_ContactProspect.Text = "";
                    this.tbn_Communication.Enabled = false;
                }
            }

            // Runs last so that any flag raised by the client handler while the fields were filled
            // is cleared, and a newly loaded record starts as unchanged.
            this.boolChanged = false;
        }

        /// <summary>
        /// Splits "Name [Code]" at the last '[' and the last ']'. For example, in "Harbour Works
        /// [HW1]" the '[' is at 14 and the ']' at 18, so the code is Substring(15, 3), giving
        /// "HW1", and the name is "Harbour Works". A '[' at position 0, a missing bracket or a ']'
        /// before the '[' sends the whole text as the name with an empty code. Empty text returns 0
        /// without a lookup.
        /// </summary>
        private int GetClientID(string strComboValue)
        {
            int intClientID = 0;
            string strClientCodeNew = "";
            string strClientCode = "";
            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int intStPos = strComboValue.LastIndexOf("[");
                int intEndPos = strComboValue.LastIndexOf("]");
                if (intStPos > 0 && intEndPos > 0)
                {
                    if (intEndPos > intStPos)
                    {
                        strClientCode = strComboValue.Substring(intStPos + 1, intEndPos - intStPos - 1);
                        strClientCodeNew = strComboValue.Substring(0, intStPos);
                        strClientCodeNew = strClientCodeNew.Trim();
                    }
                    else strClientCodeNew = strComboValue;
                }
                else strClientCodeNew = strComboValue;
                intClientID = objCommData.GetClientIDByCodeAndName(strClientCodeNew, strClientCode);
            }
            return intClientID;
        }

        /// <summary>
        /// Uses the same parse as GetClientID, but returns true only when a bracketed code was
        /// extracted and the lookup gave an ID above 0. A text that matches on name alone, with no
        /// code, returns false, and the job list stays locked.
        /// </summary>
        private bool IsClient(string strComboValue)
        {
            int intClientID = 0;
            string strClientCodeNew = "";
            string strClientCode = "";
            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int intStPos = strComboValue.LastIndexOf("[");
                int intEndPos = strComboValue.LastIndexOf("]");
                if (intStPos > 0 && intEndPos > 0)
                {
                    if (intEndPos > intStPos)
                    {
                        strClientCode = strComboValue.Substring(intStPos + 1, intEndPos - intStPos - 1);
                        strClientCodeNew = strComboValue.Substring(0, intStPos);
                        strClientCodeNew = strClientCodeNew.Trim();
                    }
                    else strClientCodeNew = strComboValue;
                }
                else strClientCodeNew = strComboValue;
                intClientID = objCommData.GetClientIDByCodeAndName(strClientCodeNew, strClientCode);
            }
            if (intClientID > 0 && strClientCode.Length > 0) return true;
            else return false;
        }
    }
}
