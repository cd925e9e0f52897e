/*
 * Shows one stored communication document in a dialog and loads its fields, folder placement and
 * attachments into the controls. The constructor applies global settings and the user's saved
 * layout, then stores the caller's arguments and data object; it does not load the record.
 * PopulateData then fetches the record, using the mail-merge fetch when the record has a merge
 * type and the dialog was opened for a specific entity. It hands off to SetValueToControls, which
 * picks the party the record is indexed on, fills and locks the client, job or supplier boxes,
 * selects the matching folder node and rebuilds the attachment list. The mail-merge fields,
 * strIndexOn and objCommData are shared between these steps, so PopulateData must run after the
 * constructor has stored ComDO.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using Microsoft.Win32;

using Relate;


namespace NorbeLor
{
  public partial class frm_CommunicationDocDlg : frm_Master
  {
    private DevExpress.XtraBars.BarDockControl barDockControl3;
    private DevExpress.XtraBars.BarDockControl barDockControl4;
    private DevExpress.XtraBars.BarDockControl barDockControl2;
    private DevExpress.XtraBars.BarDockControl barDockControl1;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.Bar bar1;
    private DevExpress.Utils.ImageCollection ils_docs;
    private Relate.Controls.RelateRichTextBox red_Print;

    private const string REG_PATH = "Software\\Relate Software\\NorbeLor\\";

    private bool boolReturn = false;
    public bool boolCalledFromMain = false;
    public bool boolSaveClick = false;

    // Member variables to store the mail merge state of the record.
    private int intFirstChar = 0;
    /// <summary>
    /// Merge type read in PopulateData; empty means no mail merge. The values
    /// "Client/Prospects/Contacts", "Job" and "Supplier" decide how SetValueToControls fills and
    /// locks the client, job and supplier boxes.
    /// </summary>
    private string strMailMargeType = "";
    /// <summary>
    /// Set only when a merge type exists: it uses the opened-for ID when opened for a Client and 0
    /// otherwise, and it stays 0 for non-merge records.
    /// </summary>
    private int intMailMargeJobID = 0;

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Panel pnl_Folder;
    private System.Windows.Forms.Panel pnl_TreeView;
    private System.Windows.Forms.TreeView tvw_Generic;
    private System.Windows.Forms.Panel pnl_ShowFolders;
    private Relate.Controls.RelateCheckEdit chk_ExpandAllFolders;
    private Relate.Controls.RelateCheckEdit chk_ShowAllFolders;
    private System.Windows.Forms.Panel pnl_FolderFooter;
    private System.Windows.Forms.Label lbl_FolderFooter;
    private System.Windows.Forms.Panel pnl_Body;
    private System.Windows.Forms.Panel pnl_Subject;
    /// <summary>
    /// Cleared with boolChanged at the end of SetValueToControls, so a freshly loaded record starts
    /// unchanged.
    /// </summary>
    private bool boolFolderChanged;

    /// <summary>
    /// Holds the restored splitter width, or 120 when the saved value can't be read; it stays 0
    /// when the panel starts collapsed.
    /// </summary>
    private int intLastSplitPosition = 0;
    private System.Windows.Forms.ListView lvw_Attachments;
    private Relate.Controls.RelateLabel lbl_Attachments;
    private Relate.Controls.RelateTextEdit txt_OtherRef;
    private System.Windows.Forms.Label lbl_Location;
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
    private System.Windows.Forms.Panel panel1;
    private Relate.Controls.RelateLabel lbl_Contacts;
    private DevExpress.XtraEditors.RadioGroup rdg_Indexon;
    private Relate.Controls.RelateLookUpCombo cmb_ContactProspect;
    private System.Windows.Forms.Label lbl_Published;
    private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
    private Relate.Controls.RelateLabel lbl_AssnToStaff;
    private Relate.Controls.RelateCheckEdit chk_Published;
    private Relate.Controls.RelateLabel lbl_To;
    private Relate.Controls.RelateComboBox cmb_To;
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
    private Relate.Controls.RelateLabel lbl_From;
    private Relate.Controls.RelateComboBox cmb_From;
    private Relate.Controls.RelateLabel lbl_Staff;
    private Relate.Controls.RelateLookUpCombo cmb_Staff;
    private Relate.Controls.RelateComboBox cmb_Priority;
    private System.Windows.Forms.Label lbl_Priority;
    private Relate.Controls.RelateDateEdit cmb_StartDate;
    private Relate.Controls.RelateComboBox cmb_StartTime;
    private System.Windows.Forms.Label lbl_TimeIn;

    private int intCID = 0;

    private DevExpress.XtraBars.BarButtonItem tbn_SaveNew;
    private DevExpress.XtraBars.BarButtonItem tbn_Communication;
    private DevExpress.XtraBars.BarButtonItem tbn_Print;
    private DevExpress.XtraBars.BarButtonItem tbn_SaveClose;
    private DevExpress.XtraBars.BarButtonItem tbn_Attachment;
    private DevExpress.XtraBars.BarButtonItem tbn_AddlInfo;
    private DevExpress.XtraBars.BarButtonItem tbn_Previous;
    private DevExpress.XtraBars.BarButtonItem tbn_Next;
    private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
    private Relate.Collection.RelateGroupHeader hd_1;

    #region Private Variables
    /// <summary>
    /// Party type the record is indexed on: "Client", "Contact", "Prospect" or "Supplier", mapped
    /// to radio indexes 0 to 3.
    /// </summary>
    string strIndexOn = "";

    /// <summary>
    /// Recreated each time the client folder tree is built in SetValueToControls.
    /// </summary>
    DataTable dtClientStructure = null;

    DataTable dtSupplierStructure = null;

    /// <summary>
    /// Replaced in the constructor by the caller's object, so loading and MakeRead act on that
    /// shared instance.
    /// </summary>
    private VelroZo.Communication objCommData;
    /// <summary>
    /// Year 1, January 1 equals DateTime.MinValue and serves as the empty-date value.
    /// </summary>
    private DateTime dtNull;
    private DialogResult DlgResult;
    /// <summary>
    /// "View" makes the form read-only after a successful load.
    /// </summary>
    private string strMode;
    /// <summary>
    /// What the dialog was opened for, compared against "Client", "Job", "Supplier", "Staff" and
    /// "All Communications".
    /// </summary>
    private string strType;
    /// <summary>
    /// ID of the entity named by strType; it must be above 0 for the mail-merge fetch.
    /// </summary>
    private int intTypeID;
    private Int32 intUniqueID;
    private bool boolChanged;
    #endregion
    private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;

    /// <summary>
    /// Staff ID passed to MakeRead after each successful load.
    /// </summary>
    int StaffId = 0;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Builds the controls only; no record field is set, so objCommData stays null.
    /// </summary>
    public frm_CommunicationDocDlg()
    {
      InitializeComponent();
    }

    /// <summary>
    /// intId is the staff ID, strAddEdit the mode, strOpenFor and intOpenForID the opening entity,
    /// intCommID the record ID and ComDO the data object.
    /// </summary>
    public frm_CommunicationDocDlg(int intId, string strAddEdit, string strOpenFor, int intOpenForID, int intCommID, VelroZo.Communication ComDO, string strDir)
    {
      // The wait cursor covers all setup and is reset on the last line.
      Cursor.Current = Cursors.WaitCursor;

      InitializeComponent();

      // Folder integration
      if (RelateSettings.UseCommFolders != "Yes")
      {
        // With folders off, the left panel collapses and its toggle button is hidden, leaving only
        // the body.
        this.splitContainer1.Panel1Collapsed = true;
        this.btn_ShowHide.Visible = false;
      }

      if (RelateSettings.UseCommFolders == "Yes")
      {
        //----------------------Code for showing and hiding folder list-----------------------------
        Int32 intSplitterPosition = 0;

        try
        {
          // Convert.ToInt32 throws on an empty or non-numeric string, which sends a missing value
          // to the catch. For example, "20" collapses the panel, "200" sets a 200-pixel width, and
          // a missing value gives 120.
          intSplitterPosition = Convert.ToInt32(GetFolderPanelWidthInRegistry("SDistance"));
          if (intSplitterPosition <= 25)
          {
            // Widths up to 25 count as collapsed, and a 10-pixel distance is kept for the hidden
            // panel.
            splitContainer1.Panel1Collapsed = true;
            splitContainer1.SplitterDistance = 10;
            btn_ShowHide.ToolTip = "Show Folders";
          }
          else
          {
            splitContainer1.SplitterDistance = intSplitterPosition;
            intLastSplitPosition = intSplitterPosition;
            btn_ShowHide.ToolTip = "Hide Folders";
          }
        }
        catch
        {
          // Fallback width when the saved value is unreadable.
          splitContainer1.SplitterDistance = 120;
          intLastSplitPosition = 120;
          btn_ShowHide.ToolTip = "Hide Folders";
        }

        // "Yes" checks the box and "No" or empty unchecks it; any other value leaves the
        // designer's state.
        string strExpandAllComm = GetExpandAllCommInRegistry("AllCommExpandStat");

        if (strExpandAllComm == "Yes")
        {
          chk_ExpandAllFolders.CheckState = CheckState.Checked;
        }

        if (strExpandAllComm == "No" || strExpandAllComm == "")
        {
          chk_ExpandAllFolders.CheckState = CheckState.Unchecked;
        }

        // Attached after the initial state is set, so restoring the preference doesn't expand or
        // collapse the tree yet.
        chk_ExpandAllFolders.CheckStateChanged += new EventHandler(chk_ExpandAllFolders_CheckStateChanged);
      }

      if (RelateSettings.UseDepartment != "Yes")
      {
        // Without departments, show-all is forced on and can't be changed.
        this.chk_ShowAllFolders.CheckState = CheckState.Checked;
        this.chk_ShowAllFolders.Enabled = false;
      }


      StaffId = intId;
      strMode = strAddEdit;
      strType = strOpenFor;
      intTypeID = intOpenForID;
      intUniqueID = intCommID;

      dtNull = new DateTime(1, 1, 1);
      DlgResult = DialogResult.None;

      objCommData = new VelroZo.Communication();
      // The new instance from the previous line is replaced by the caller's object.
      objCommData = ComDO;

      this.Text = "Document";

      // Hide the details panel if unneeded
      if (RelateFunctions.GetShowDetailFromRegistry("Document") == "Yes")
        pnl_Hide.Height = 67;
      else
      {
        // Hiding the 67-pixel details panel also takes its editors out of the tab order and
        // shrinks the form by the same 67 pixels, so no gap is left.
        this.pnl_Hide.Height = 0;
        this.cmb_Campaign.TabStop = false;
        this.txt_CampaignValue.TabStop = false;
        this.cmb_Stage.TabStop = false;
        this.cmb_Weighting.TabStop = false;
        this.cbx_Interests.TabStop = false;

        this.Height -= 67;

      }


      if (RelateSettings.UsePublishForDocument == "Yes")
      {
        // The published box and its label are shown only when publishing is enabled for documents.
        chk_Published.Visible = true;
        lbl_Published.Visible = true; ;
      }
      else
      {
        chk_Published.Visible = false;
        lbl_Published.Visible = false;
      }
      // Shared global count raised on each construction of this dialog.
      RelateVariables.gCommDocDialogOccurance++;

      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Reads a named value under the SplitterDocDlg subkey of the current-user hive. It returns ""
    /// when the subkey or value is absent, otherwise the value's string form.
    /// </summary>
    private string GetFolderPanelWidthInRegistry(string strFieldName)
    {
      string str = "";
      RegistryKey rkey, rk_sub;
      rkey = Registry.CurrentUser;
      // OpenSubKey opens read-only and returns null when the subkey doesn't exist.
      rk_sub = rkey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\SplitterDocDlg");
      if (rk_sub != null)
      {
        if (rk_sub.GetValue(strFieldName) == null)
        {
          {
            str = "";
          }
        }
        else
        {
          str = rk_sub.GetValue(strFieldName).ToString();
        }
      }
      rkey.Close();
      return str;
    }

    /// <summary>
    /// Same lookup pattern under the CheckExpandAllBrwNew subkey; the caller expects "Yes", "No" or
    /// "".
    /// </summary>
    private string GetExpandAllCommInRegistry(string strFieldName)
    {
      string str = "";
      RegistryKey rkey, rk_sub;
      rkey = Registry.CurrentUser;
      rk_sub = rkey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\CheckExpandAllBrwNew");
      if (rk_sub != null)
      {
        if (rk_sub.GetValue(strFieldName) == null)
        {
          {
            str = "";
          }
        }
        else
        {
          str = rk_sub.GetValue(strFieldName).ToString();
        }
      }
      rkey.Close();
      return str;
    }

    /// <summary>
    /// Remembers the selected node, expands or collapses the whole tree, then reselects that node.
    /// When expanding, the node is scrolled into view; when collapsing, the node itself is expanded
    /// so its children stay shown.
    /// </summary>
    private void chk_ExpandAllFolders_CheckStateChanged(object sender, EventArgs e)
    {
      TreeNode oNode = tvw_Generic.SelectedNode;

      if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
      {
        // BeginUpdate and EndUpdate suppress repainting while every node changes state.
        tvw_Generic.BeginUpdate();
        tvw_Generic.ExpandAll();

        if (oNode != null)
        {
          tvw_Generic.SelectedNode = oNode;
          tvw_Generic.SelectedNode.EnsureVisible();
        }
        tvw_Generic.EndUpdate();
      }
      else
      {
        tvw_Generic.BeginUpdate();
        tvw_Generic.CollapseAll();

        if (oNode != null)
        {
          tvw_Generic.SelectedNode = oNode;
          tvw_Generic.SelectedNode.Expand();
        }
        tvw_Generic.EndUpdate();
      }
    }

    #region Populate Data to any Boxes
    /// <summary>
    /// Loads record i_UniqueID into objCommData and the controls. It returns true on success, or
    /// false after showing the data object's error.
    /// </summary>
    private bool PopulateData(int i_UniqueID)
    {
      objCommData.ID = i_UniqueID;

      // Fetch the mail merge type to open the record in edit mode.
      strMailMargeType = objCommData.GetMailMargeType(objCommData.ID);
      // The merge job ID uses intTypeID only when the dialog was opened for a Client; any other
      // opener passes 0.
      if (strMailMargeType.Length > 0)
      {
        if (strType == "Client")
          intMailMargeJobID = objCommData.GetMailMargeJobID(objCommData.ID, intTypeID);
        else
          intMailMargeJobID = objCommData.GetMailMargeJobID(objCommData.ID, 0);
      }
      else
        intMailMargeJobID = 0;

      bool blnFetched = false;
      // The merge fetch needs a merge type, an opener other than Staff or All Communications, and
      // a positive ID. For example, Client 42 with a merge type calls FetchDataMailMerge(type,
      // 42); opening from Staff uses FetchData.
      if (strMailMargeType.Length > 0 && strType != "Staff" && strType != "All Communications" && intTypeID > 0)
        blnFetched = objCommData.FetchDataMailMerge(strMailMargeType, intTypeID);
      else
        blnFetched = objCommData.FetchData();

      if (blnFetched)
      {
        // Controls are filled before View mode locks them.
        SetValueToControls();

        if (strMode == "View")
          RelateFunctions.MakeReadOnly(this, false);

        // Runs after every successful load, in any mode.
        objCommData.MakeRead("Y", StaffId);
        return true;
      }
      else
      {
        // ErrorMsg comes from the failed fetch.
        RelateMessage.ShowException("Open a Communications", objCommData.ErrorMsg);
        return false;
      }
    }

    /// <summary>
    /// Copies the plain fields first, then sets the end date and time by status and the client, job
    /// or supplier boxes by merge type or index-on. It rebuilds the attachments last and clears
    /// both change flags.
    /// </summary>
    private void SetValueToControls()
    {
      //FROM
      cmb_From.Text = objCommData.FromAddress;

      // TO

      cmb_To.Text = objCommData.ToAddress;

      // STAFF ID

      cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);

      // IndexOf returns -1 when the trimmed priority isn't in the list, which leaves nothing
      // selected.
      cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf(objCommData.Priority.Trim());
      /* Reassign To Staff */
      if (objCommData.AssignToID > 0)
        cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.AssignToID);
      else
        cmb_AssnToStaff.Text = "";

      /* Published box */
      if (objCommData.Published == "Yes")
        chk_Published.Checked = true;
      else
        chk_Published.Checked = false;

      //CAMPAIGN INFO

      if (objCommData.CampaignID > -1)
      {
        // The campaign description is shown even if there is no permission.
        cmb_Campaign.Text = objCommData.CampaignName;
      }
      else
        cmb_Campaign.Text = "";

      //DECIMAL VALUE
      txt_CampaignValue.dblValue = objCommData.CampaignValue;

      // Stage and Weighting have no ID, so just use the Code column.
      cmb_Stage.Text = objCommData.Stage;
      cmb_Weighting.Text = objCommData.Weighting;

      RefreshServiceList(objCommData.Interest);

      // Use the Communication detail as they are converted from UTC.
      cmb_StartDate.Date = objCommData.StartDate;
      cmb_StartTime.Text = objCommData.StartTime.ToString();

      //SUBJECT
      txt_Subject.Text = objCommData.Subject;
      txt_OtherRef.Text = objCommData.OtherRef;

      cmb_Contact.Text = objCommData.Contact;

      cmb_CallType.Text = objCommData.CallType;

      cmb_CommStatus.Text = objCommData.CommStatus;

      // "Completed" shows EndDate; any other status shows FollowupDate in the same box. Both use
      // EndTime.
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
      // With no status, the end date and time are disabled, overriding the step above.
      if (cmb_CommStatus.Text == "")
      {
        cmb_EndDate.Enabled = false;
        cmb_EndTime.Enabled = false;
      }

      // These two merge types force the Client radio and lock the client and job boxes and the
      // radio group.
      if (strMailMargeType == "Client/Prospects/Contacts" || strMailMargeType == "Job")
      {
        rdg_Indexon.SelectedIndex = 0;
        if (strMailMargeType == "Client/Prospects/Contacts")
        {
          // A record opened for a client shows that client's name; any other opener shows
          // "Multiple Clients".
          if (strType == "Client")
          {
            objCommData.ClientID = intTypeID;
            cmb_Client.Text = objCommData.GetClientNameWithCode();
          }
          else
            cmb_Client.Text = "Multiple Clients";

          cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", intMailMargeJobID);
        }

        if (strMailMargeType == "Job")
        {
          if (strType == "Job")
          {
            cmb_Client.Text = "Multiple Clients";
            cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", intTypeID);
            cmb_Job.Text = "";
          }
          else
          {
            // Opened for anything but a Job, both boxes show placeholder text.
            cmb_Client.Text = "Multiple Clients";
            cmb_Job.Text = "Multiple Jobs";
          }
        }

        RelateFunctions.MakeReadOnly(cmb_Client, true);
        rdg_Indexon.Enabled = false;
        lbl_Client.ReadOnly = true;
        RelateFunctions.MakeReadOnly(cmb_Job, true);
        lbl_Job.ReadOnly = true;

      }
      else
      {
        // Non-merge records and Supplier merges take this path and pick the index-on party from
        // the record.
        RelateFunctions.MakeEnabled(cmb_Client, true);
        if (objCommData.ClientID > 0)
        {
          // The client's ClientType sets the party; for example, "Prospect" selects radio 2. With
          // no client, a linked supplier gives "Supplier".
          string strClientType = RelateFunctions.GetString("Client", "ClientType", objCommData.ClientID).Trim();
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
        }

        // A Supplier merge overrides whatever the record linked to.
        if (strMailMargeType == "Supplier")
        {
          strIndexOn = "Supplier";
        }

        // With no client type and no supplier, the record indexes on Client; ClientID 0 then
        // clears the boxes below.
        if (strIndexOn == "") strIndexOn = "Client";

        if (strIndexOn == "Client") rdg_Indexon.SelectedIndex = 0;
        else if (strIndexOn == "Contact") rdg_Indexon.SelectedIndex = 1;
        else if (strIndexOn == "Prospect") rdg_Indexon.SelectedIndex = 2;
        else if (strIndexOn == "Supplier") rdg_Indexon.SelectedIndex = 3;

        if (strIndexOn == "Client")
        {
          if (objCommData.ClientID > 0)
          {
            cmb_Client.Text = objCommData.GetClientNameWithCode();

            // The job list is filled only when IsClient accepts the shown name; otherwise the job
            // box is cleared and locked.
            if (IsClient(cmb_Client.Text))
            {
              RelateFunctions.MakeEnabled(cmb_Job, true);

              // The where clause limits the job lookup to this client's jobs by numeric ID.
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
            // The communication button is enabled only when a client or contact/prospect is
            // linked, and never for suppliers.
            tbn_Communication.Enabled = true;
            // Populate the folders.
            if (RelateSettings.UseCommFolders == "Yes")
            {
              VelroZo.FolderInfo oFolderInfo = new VelroZo.FolderInfo();
              oFolderInfo.ConnStr = RelateVariables.ConnectionString;

              dtClientStructure = new DataTable();

              // PopulateTreeView returns a node key; Nodes.Find with true searches node names at
              // every depth.
              string sCodeDescCliFldr = PopulateTreeView("Client");

              // Find the full path, not just the node value.
              TreeNode[] arrParNode = tvw_Generic.Nodes.Find(sCodeDescCliFldr, true);
              if (arrParNode.Length > 0)
              {
                tvw_Generic.Enabled = true;
                tvw_Generic.SelectedNode = arrParNode[0];
              }
              else
              {
                // If no default folder, then find the folder by ID.
                string lsDefFldrId = "";
                // Falls back to the configured default client folder; a failed conversion gives
                // "0".
                try
                {
                  lsDefFldrId = Convert.ToString(RelateVariables.DefClientFolderID);
                }
                catch
                {
                  lsDefFldrId = "0";
                }
                arrParNode = tvw_Generic.Nodes.Find(lsDefFldrId, true);
                tvw_Generic.SelectedNode = arrParNode[0];

                // Folder "0" disables the tree and hides the footer; any other ID shows the
                // selected node's full path in the footer.
                if (lsDefFldrId == "0")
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
            // Overwrites the contact only when one is stored, so the value set earlier stays
            // otherwise.
            if (objCommData.Contact.Length > 0)
              cmb_Contact.Text = objCommData.Contact;
          }
          else
          {
            // No client is linked, so the job box and the communication button are locked too.
            cmb_Client.Text = "";
            cmb_Job.Text = "";
            RelateFunctions.MakeReadOnly(cmb_Job, true);
            lbl_Job.ReadOnly = true;
            tbn_Communication.Enabled = false;
          }
        }
 
        else if (strIndexOn == "Supplier")
        {
          // A Supplier merge locks the supplier box and radio group. It shows the opened-for
          // supplier, or a placeholder for any other opener.
          if (strMailMargeType == "Supplier")
          {
            if (strType == "Supplier")
            {
              objCommData.SupplierID = intTypeID;
              cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
            }
            else
              cmb_Supplier.Text = "Multiple Supplier";
            RelateFunctions.MakeReadOnly(cmb_Supplier, true);
            rdg_Indexon.Enabled = false;
            lbl_Supplier.ReadOnly = true;
          }
          else
          {
            // An ordinary supplier record stays editable, and its folders come from the supplier
            // tree with the default supplier folder as fallback.
            RelateFunctions.MakeEnabled(cmb_Supplier, true);
            rdg_Indexon.Enabled = true;
            if (objCommData.SupplierID > 0)
            {
              cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();

              if (RelateSettings.UseCommFolders == "Yes")
              {
                string sCodeDescCliFldr = PopulateTreeView("Supplier");

                TreeNode[] arrParNode = tvw_Generic.Nodes.Find(sCodeDescCliFldr, true);
                if (arrParNode.Length > 0)
                {
                  tvw_Generic.Enabled = true;
                  tvw_Generic.SelectedNode = arrParNode[0];
                }
                else
                {
                  // If no default folder, then find the folder by ID.
                  string lsDefFldrId = "";
                  try
                  {
                    lsDefFldrId = Convert.ToString(RelateVariables.DefSupplierFolderID);
                  }
                  catch
                  {
                    lsDefFldrId = "0";
                  }
                  arrParNode = tvw_Generic.Nodes.Find(lsDefFldrId, true);
                  tvw_Generic.SelectedNode = arrParNode[0];

                  if (lsDefFldrId == "0")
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
          }
          tbn_Communication.Enabled = false;
        }
        else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
        {
          if (objCommData.ClientID > 0)
          {
            // Looked up in the Client table with no code column, since contacts and prospects are
            // stored there.
            cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", objCommData.ClientID);
            // Fetch the correct jobs for the prospect
            if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
            {
              // Only prospects with PostProspectWIP on get a job list; contacts leave the job box
              // untouched.
              cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text);
              RelateFunctions.MakeEnabled(cmb_Job, true);
              RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
              if (objCommData.JobID > 0)
                cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
              else
                cmb_Job.Text = "";

            }
            tbn_Communication.Enabled = true;
            if (RelateSettings.UseCommFolders == "Yes")
            {
              // Contacts and prospects use the client folder tree and the default client folder.
              string sCodeDescCliFldr = PopulateTreeView("Client");

              TreeNode[] arrParNode = tvw_Generic.Nodes.Find(sCodeDescCliFldr, true);
              if (arrParNode.Length > 0)
              {
                tvw_Generic.Enabled = true;
                tvw_Generic.SelectedNode = arrParNode[0];
              }
              else
              {
                // If no default folder, then find the folder by ID.
                string lsDefFldrId = "";
                try
                {
                  lsDefFldrId = Convert.ToString(RelateVariables.DefClientFolderID);
                }
                catch
                {
                  lsDefFldrId = "0";
                }
                arrParNode = tvw_Generic.Nodes.Find(lsDefFldrId, true);
                tvw_Generic.SelectedNode = arrParNode[0];

                if (lsDefFldrId == "0")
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
          }
        }
      }

      // The list and image list are cleared together, so each item's image index matches its
      // position.
      lvw_Attachments.Items.Clear();
      this.ils_attachment.Images.Clear();

      if (objCommData.Attachments.Length > 0)
      {
        // Attachments are full paths separated by '|'. For example, two paths give item 0 named by
        // the first file with image 0 and item 1 with image 1, each keeping its full path as a
        // subitem.
        String[] strAttachments = objCommData.Attachments.Split('|');
        int intCount = 0;
        string strFileName = "";
        foreach (var strAttachementVal in strAttachments)
        {
          String strAttachment = strAttachementVal.ToString();
          System.IO.FileInfo fInfo = new System.IO.FileInfo(strAttachment);
          strFileName = fInfo.Name;
          System.Drawing.Icon oFileImage = GetFileImageIndex(strFileName);
          ils_attachment.Images.Add(oFileImage);
          lvw_Attachments.Items.Insert(intCount, strFileName, intCount);
          lvw_Attachments.Items[intCount].SubItems.Add(strAttachment);
          intCount++;
        }
        strAttachments = null;
      }

      boolChanged = false;
      boolFolderChanged = false;
    }

    /// <summary>
    /// Returns the small icon itself, not an index, for the file name.
    /// </summary>
    private System.Drawing.Icon GetFileImageIndex(string strFileName)
    {
      return FileIcon.GetFileIcon(strFileName, FileIcon.IconSize.Small, false);
    }

    #endregion

    /// <summary>
    /// Same lookup pattern as the other registry readers, under the CheckStatusDoc subkey.
    /// </summary>
    private string GetShowAllFolderStatusInRegistry(string strFieldName)
    {
      string str = "";
      RegistryKey rkey, rk_sub;
      rkey = Registry.CurrentUser;
      rk_sub = rkey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\CheckStatusDoc");
      if (rk_sub != null)
      {
        if (rk_sub.GetValue(strFieldName) == null)
        {
          {
            str = "";
          }
        }
        else
        {
          str = rk_sub.GetValue(strFieldName).ToString();
        }
      }

      rkey.Close();
      return str;
    }

    private System.Windows.Forms.ImageList imageList1;
    /// <summary>
    /// Holds one icon per attachment, at the same index as its list item.
    /// </summary>
    private System.Windows.Forms.ImageList ils_attachment;
  }
}
