/*
 * Drives a dialog for creating, viewing and editing one e-mail communication record, with an
 * optional folder tree beside the message panels. The constructor records the open mode, target
 * type and id, record id, data object and mail settings id, then lays out the form from
 * application settings and per-user registry values. Private registry helpers read and write those
 * values under one fixed key. Event handlers keep the folder tree's expansion in step with a
 * checkbox and fill the client combo from the chosen job. ResizeForm stretches controls to the
 * panel width, and the index field strIndexOn decides which lookup combos it widens.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quiksoft.EasyMail.Parse;
using Quiksoft.EasyMail.SMTP;
using Quiksoft.EasyMail.SSL;
using VelroZo;
using MstHtmlEditor;

namespace NorbeLor
{
	public partial class frmCommunicationDlg : NorbeLor.frm_Master
	{
		/// <summary>
		/// Root of the per-user registry key; the helpers below append their own subkeys, each
		/// joined with an extra backslash.
		/// </summary>
		private const string strRegPath = @"Software\Brightline Apps\NorbeLor\";
		public bool boolSaveClick = false;
		private string strBodyTextForStatement = "";
		private int intCID = 0;
		private string strCType = "";
		private string strTempDirectory = "";
		/// <summary>
		/// Set by the constructor: true only for the Add and Edit modes, false for every other
		/// mode.
		/// </summary>
		public bool boolRefreshBrwGrid = true;

		private string strMailMargeType = "";
		private string strIndexOn = "";

		private string strStaffName = "";
		private string strStaffCode = "";

		private DataTable dtContentID;
		private DataTable dtAttachFileNames;

		/// <summary>
		/// Starts as None in the constructor.
		/// </summary>
		private System.Windows.Forms.DialogResult DlgResult;
		private bool AttachmentExtracted;
		private string strMode;
		private string strType;
		private int intTypeID;
		private int intUniqueID;
		private int intStaffID;

		private System.Data.DataTable dtClientStructure = null;
		private System.Data.DataTable dtSupplierStructure = null;
		private bool boolHasJob = false;

    private SqlConnection sqlConn;
    private string strSQL;
    private SqlCommand sqlComm;
    private SqlTransaction sqlTran;

		private Communication objCommData;
		private Quiksoft.EasyMail.Parse.EmailMessage Message;
		/// <summary>
		/// Set to 1 January of year 1, which equals DateTime.MinValue.
		/// </summary>
		private DateTime dtNull;

		private string strEMailAddress;
		private string strSMTPServer;
		private int intSMTPPort;
		private int intMailSettingsID;

		public bool boolPrintPressed = true;
		private string strAttachmentStore;

		private bool boolHasAttachment;
		private Relate.Controls.RelateComboBox cmb_From;
		private Relate.Controls.RelateCheckEdit chk_ReadReceipt;
		private System.Windows.Forms.Label lbl_Sent;
		private Relate.Controls.RelateLabel lbl_Bcc;
		private Relate.Controls.RelateTextEdit txt_BCC;
		private Relate.Controls.RelateLabel lbl_Cc;
		private Relate.Controls.RelateTextEdit txt_CC;
		private Relate.Controls.RelateLabel lbl_To;
		private Relate.Controls.RelateTextEdit txt_To;
		private System.Windows.Forms.Label lbl_SentValue;
		private Relate.Controls.RelateLabel lbl_From;
		private System.Windows.Forms.Panel pnl_Sent;
		private System.Windows.Forms.Panel pnl_CCBcc;
		private System.Windows.Forms.Panel pnl_To;
		private System.Windows.Forms.Panel pnl_From;
		private Relate.Controls.RelateLabel lbl_Job;
		private Relate.Controls.RelateLookUpCombo cmb_Job;
		private Relate.Controls.RelateLabel lbl_Contact;
		private DevExpress.XtraEditors.LookUpEdit cmb_Contact;
		private Relate.Controls.RelateLabel lbl_Client;
		private Relate.Controls.RelateLookUpCombo cmb_Client;
		private Relate.Controls.RelateLabel lbl_Supplier;
		private Relate.Controls.RelateLookUpCombo cmb_Supplier;
		private Relate.Controls.RelateCheckEdit chk_Fax;
		private System.Windows.Forms.Panel pnl_jobClient;
		private Relate.Controls.RelateDateEdit cmb_EndDate;
		private Relate.Controls.RelateComboBox cmb_EndTime;
		private System.Windows.Forms.Label lbl_TimeComplete;
		private Relate.Controls.RelateLabel lbl_CallType;
		private Relate.Controls.RelateComboBox cmb_CallType;
		private Relate.Controls.RelateLabel lbl_CommStatus;
		private Relate.Controls.RelateComboBox cmb_CommStatus;
		private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
		private Relate.Controls.RelateLabel lbl_AssnToStaff;
		private Relate.Controls.RelateComboBox cmb_Priority;
		private System.Windows.Forms.Label lbl_Priority;
		private System.Windows.Forms.Label lbl_Stage;
		private System.Windows.Forms.Label lbl_Weighting;
		private Relate.Controls.RelateComboBox cmb_Weighting;
		private Relate.Controls.RelateComboBox cmb_Stage;
		private Relate.Controls.RelateCheckList cbx_Interests;
		private Relate.Controls.RelateFloatEdit txt_CampaignValue;
		private System.Windows.Forms.Label lbl_CampaignValue;
		private Relate.Controls.RelateComboBox cmb_Campaign;
		private Relate.Controls.RelateLabel lbl_Interests;
		private Relate.Controls.RelateLabel lbl_Campaign;
		public System.Windows.Forms.Panel pnl_Hide;
		private System.Windows.Forms.Label lbl_Subject;
		private Relate.Controls.RelateTextEdit txt_Subject;
		private Relate.Controls.RelateLookUpCombo cmb_ContactProspect;
		private Relate.Controls.RelateLabel lbl_Contacts;
		private DevExpress.XtraEditors.RadioGroup rdg_Indexon;
		private Relate.Collection.RelateGroupHeader hd_2;
		private Relate.Collection.RelateGroupHeader hd_3;
		private Relate.Collection.RelateGroupHeader hd_4;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnl_ShowFolders;
		private Relate.Controls.RelateCheckEdit chk_SendToHistory;
		private Relate.Controls.RelateCheckEdit chk_ShowAllFolders;
		private Relate.Controls.RelateCheckEdit chk_ExpandAllFolders;
		private System.Windows.Forms.Panel pnl_Subject;
		private System.Windows.Forms.Panel pnl_Mail;
		private System.Windows.Forms.Panel pnl_Body;
		private System.Windows.Forms.Label lbl_FolderFooter;
		private System.Windows.Forms.Panel pnl_FolderFooter;
		private System.Windows.Forms.TreeView tvw_Generic;
		private System.Windows.Forms.Panel pnl_TreeView;
		private System.Windows.Forms.Panel pnl_Folder;
		public System.Windows.Forms.Panel pnl_Editor;
		private System.Windows.Forms.Panel pnl_Dialog;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private string strStatus = "";
    private string strOriginalEMailFile = "";
    private string strDirection = "";
    /// <summary>
    /// Splitter distance restored from the registry, or 120 when reading it fails; it is left at
    /// zero when the folder panel starts collapsed.
    /// </summary>
    private int intLastSplitPosition = 0;
    private int StaffId = 0;
    private DataSet dtsetEMails = null;
		private DataTable dtblEMails = null;
    private bool boolChanged = false;

    private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
    private System.Windows.Forms.ImageList imageList1;
    private ListView lvw_Attachments;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.Bar bar1;
    private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.Utils.ImageCollection ils_doc;
    private System.Windows.Forms.ImageList ils_attachment;
    private MstHtmlEditor.MstHtmlEditor winHtml_Preview;
    private Relate.Controls.RelateButton btn_ClientInfo;

		public frmCommunicationDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// strAddEdit is the open mode (Add, Edit, View, ReplyAll, SendMail or another mode name),
		/// strOpenFor and intOpenForID name the record the mail belongs to, intCommID is the
		/// communication id, and strDir is the In/Out direction shown in the title.
		/// </summary>
		public frmCommunicationDlg(int intStaffId, string strAddEdit , string strOpenFor , int intOpenForID , int intCommID , Communication ComDO, int intMSettingsID, string strDir)
		{
			Quiksoft.EasyMail.SMTP.License.Key = "YOUR_EASYMAIL_LICENSE_KEY";
			Quiksoft.EasyMail.Parse.License.Key = "YOUR_EASYMAIL_LICENSE_KEY";
      Quiksoft.EasyMail.SSL.License.Key = "YOUR_EASYMAIL_SSL_LICENSE_KEY";

      // The wait cursor stays until the reset at the end of the constructor.
      Cursor.Current = Cursors.WaitCursor;

			strDirection = strDir;  // To determine whether the email is IN/OUT

			InitializeComponent();

			// When comm folders are off, the left panel is collapsed and the show/hide button is
			// hidden, so the registry restore below never runs.
			if (RelateSettings.UseCommFolders != "Yes")
			{
        this.splitContainer1.Panel1Collapsed = true;
        this.btn_ShowHide.Visible = false;
      }

			if (RelateSettings.UseCommFolders == "Yes")
			{
        int intMed = 0;
				try
				{
					// A stored width of 25 or less counts as collapsed: 20 collapses the panel and
					// parks the splitter at 10, while 200 opens it at 200 and keeps 200 as the
					// last position.
					intMed = Convert.ToInt32(GetFolderPanelWidthInRegistry("SDistance"));
          if (intMed <= 25)
          {
            splitContainer1.Panel1Collapsed = true;
            splitContainer1.SplitterDistance = 10;
            btn_ShowHide.ToolTip = "Show Folders";
          }
          else
          {
            splitContainer1.SplitterDistance = intMed;
            intLastSplitPosition = intMed;
            btn_ShowHide.ToolTip = "Hide Folders";
          }
				}
        catch
        {
          // Any exception from reading or converting the stored width falls back to an open panel
          // 120 wide.
          splitContainer1.SplitterDistance = 120;
          intLastSplitPosition = 120;
          btn_ShowHide.ToolTip = "Hide Folders";
        }

        // "Yes" checks the box and "No" or empty unchecks it; any other value keeps the designer's
        // state.
        string strStat = GetExpandAllCommInRegistry("AllCommExpandStat");
        if (strStat == "Yes")
        {
          chk_ExpandAllFolders.CheckState = CheckState.Checked;
        }
        if ((strStat == "No") || (strStat == ""))
        {
          chk_ExpandAllFolders.CheckState = CheckState.Unchecked;
        }

				// The handler is attached only after the initial check state is set, so restoring
				// that state does not expand or collapse the tree.
				this.chk_ExpandAllFolders.CheckStateChanged +=new EventHandler(chk_ExpandAllFolders_CheckStateChanged);
			}

			// Without departments there is nothing to filter, so show-all is forced on and locked.
			if (RelateSettings.UseDepartment != "Yes")
			{
				this.chk_ShowAllFolders.CheckState = CheckState.Checked;
				this.chk_ShowAllFolders.Enabled = false;
			}

			strMode = strAddEdit;
			strType = strOpenFor;
			intTypeID = intOpenForID;
			intUniqueID = intCommID;
			StaffId = intStaffId;
      strAttachmentStore = RelateVariables.AttachmentStore;

      if ((strMode == "Add") || (strMode == "Edit"))
				boolRefreshBrwGrid = true;
			else
				boolRefreshBrwGrid = false;			 

			this.lbl_SentValue.Text = "";
			dtsetEMails = new DataSet();
			dtNull = new DateTime(1 , 1 , 1);
			DlgResult = DialogResult.None;

			this.objCommData = new Communication();
			this.objCommData = ComDO;
			intMailSettingsID = intMSettingsID;

			// A new message defaults to an outgoing draft e-mail; every other mode shows the Sent
			// label instead.
			if (strMode == "Add")
			{
				this.Text = "New E-Mail Message";
				lbl_Sent.Visible = false;
				this.objCommData.CommType = "E-Mail";
				this.objCommData.Direction = "Out";
				this.objCommData.Status = "Draft";
			}
			else
			{
				lbl_Sent.Visible = true;
        // Edit and View titles use the direction, for example "E-Mail (In)"; other modes use the
        // mode name, such as "E-Mail (Reply)", and the two checks below replace it for ReplyAll
        // and SendMail.
        if ((strMode == "Edit") || (strMode == "View"))
					this.Text = "E-Mail (" + strDir + ")";
				else
					this.Text = "E-Mail (" + strMode + ")";
                
				if (strMode == "ReplyAll")
					this.Text = "E-Mail (Reply to All)";

				if (strMode == "SendMail")
					this.Text = "New E-Mail Message";
			}

			// The fax checkbox is made visible only in Edit mode.
			if (strMode == "Edit")
			{
				chk_Fax.Visible = true;
			}

			// The detail panel is 67 pixels high when the registry says "Yes"; otherwise it has
			// zero height and its editors lose their tab stops, so Tab cannot move focus into
			// hidden fields.
			if (RelateFunctions.GetShowDetailFromRegistry("EMail") == "Yes")
				this.pnl_Hide.Height = 67;
			else
			{
				this.pnl_Hide.Height = 0;
				this.cmb_Campaign.TabStop = false;
				this.txt_CampaignValue.TabStop = false;
				this.cmb_Stage.TabStop = false;
				this.cmb_Weighting.TabStop = false;
				this.cbx_Interests.TabStop = false;				
			}

			// The attachment list starts with zero height.
			this.lvw_Attachments.Height = 0;

      // Incremented once by each dialog built through this constructor.
      RelateVariables.gCommunicationDialogOccurance++;

      Cursor.Current = Cursors.Default;
    }

		/// <summary>
		/// Keeps the selected node across the change; BeginUpdate and EndUpdate stop the tree from
		/// redrawing mid-change. Checked expands everything and scrolls the selection into view,
		/// while unchecked collapses everything and then expands only the selected node.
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
          tvw_Generic.SelectedNode.Expand();
        }

        tvw_Generic.EndUpdate(); 
			}
		}

		/// <summary>
		/// Returns "No" when the subkey is missing; otherwise reads the value whose name matches
		/// the subkey's last segment and returns it trimmed.
		/// </summary>
		public static string GetShowDetailFromRegistry(string strCommunicationType)
		{
			string strReturn = "No";
			RegistryKey rKey = Registry.CurrentUser;
			RegistryKey rSubKey = rKey.OpenSubKey(strRegPath + "\\ShowDetail\\" + strCommunicationType); 

			if (rSubKey != null)
				strReturn = rSubKey.GetValue(strCommunicationType).ToString();

			rKey.Close();
			return strReturn.Trim();
		}

		/// <summary>
		/// Returns the small shell icon for the file name itself, not an index.
		/// </summary>
		private System.Drawing.Icon GetFileImageIndex(string strFileName)
		{
			return FileIcon.GetFileIcon(strFileName , FileIcon.IconSize.Small , false);
		}

		/// <summary>
		/// CreateSubKey opens the key or creates it, so the first save works even when the key does
		/// not yet exist.
		/// </summary>
		private void SetExpandAllCommInRegistry(string strFieldName, string strCheckStatus)
		{
			RegistryKey rKey = Registry.CurrentUser;
			RegistryKey rSubKey = rKey.CreateSubKey(strRegPath + "\\" + @"CheckExpandAllBrwNew");
			rSubKey.SetValue(strFieldName ,strCheckStatus);
			rKey.Close();
		}

		/// <summary>
		/// Returns an empty string when either the key or the named value is absent, which the
		/// constructor treats the same as "No".
		/// </summary>
		private string GetExpandAllCommInRegistry(string strFieldName)
		{
			string strReturn = "";
			RegistryKey rKey = Registry.CurrentUser;
			RegistryKey rSubKey = rKey.OpenSubKey(strRegPath + "\\" + @"CheckExpandAllBrwNew" ); 

			if (rSubKey != null)
			{
				if (rSubKey.GetValue(strFieldName) == null)
				{
					strReturn = "";
				}
				else
				{
					strReturn = rSubKey.GetValue(strFieldName).ToString();
				}
			}

			rKey.Close();
			return strReturn;
		}

		/// <summary>
		/// The job combo holds code-and-description text; the code is pulled out, turned into a job
		/// id and then the owning client id, and the client combo is set to that client's display
		/// text. Blank job text leaves the client combo unchanged.
		/// </summary>
		private void cmb_Job_TextChanged(object sender, System.EventArgs e)
		{
			string strJobCode = "";
			int intJobId = 0;
			int intClientId = 0;

			if (cmb_Job.Text.Trim() != "")
			{
				strJobCode =  RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
				intJobId = RelateFunctions.GetID("Job", "Code" , strJobCode);
				intClientId = RelateFunctions.GetClientID("Job", "ClientID" , intJobId);
				cmb_Client.Text = cmb_Client.Text = GetClientNameCode(intClientId).Trim();
			}
		}

		/// <summary>
		/// Builds a client's display text from a parameterised query. Name "North Depot" with code
		/// "ND" gives "North Depot [ND]", a blank code gives just the name, and no matching row or
		/// any exception gives an empty string.
		/// </summary>
		private string GetClientNameCode(int intClientID)
		{
			string strReturn = "";
			string strClientName = "";
			SqlConnection cnnDetails = null;
			try
			{
        cnnDetails = new SqlConnection(RelateVariables.ConnectionString);
				if(cnnDetails.State == ConnectionState.Open) cnnDetails.Close();
				cnnDetails.Open();

				// The left join keeps clients that have no name row; the name then reads as empty.
				SqlCommand cmdDetails =	new SqlCommand("Select C.Code as ClientCode,N.Name as ClientName from Client C Left Join Name N on N.ID = C.NameID Where C.ID = @ClientID" , cnnDetails );
				cmdDetails.Parameters.AddWithValue("@ClientID", intClientID);
				SqlDataReader drDetails = cmdDetails.ExecuteReader();

				if(drDetails.Read())
				{
					strClientName = drDetails["ClientName"].ToString().Trim();
					if (drDetails["ClientCode"].ToString().Trim().Length > 0)
					{
						strReturn = strClientName + " [" + drDetails["ClientCode"].ToString().Trim() +"]";
					}
					else
					{
						strReturn = strClientName.Trim();
					}
				}

				drDetails.Close();
				cmdDetails.Dispose();
			}
			catch (System.Exception){}
			finally
			{
				// The connection is disposed in finally, so a query that throws still releases it.
				if (cnnDetails != null) cnnDetails.Dispose();
			}

			return strReturn.Trim();
		}

		/// <summary>
		/// Positions and widths are offsets from a 780-pixel layout. A 980-wide mail panel gives
		/// intAcross 200, so the To box becomes 635 wide and the Priority label moves to 727.
		/// </summary>
		private void ResizeForm()
		{
      this.SuspendLayout();

			int intAcross = pnl_Mail.Width - 780;

			hd_2.Width = pnl_Mail.Width;
			hd_3.Width = pnl_Mail.Width;
			hd_4.Width = pnl_Mail.Width;

      this.lbl_Sent.Left = 359 + intAcross;
      this.lbl_SentValue.Left = 391 + intAcross;
      this.lbl_Priority.Left = 527 + intAcross;
      this.lbl_CallType.Left = 527 + intAcross;
      this.lbl_CommStatus.Left = 527 + intAcross;
      this.lbl_TimeComplete.Left = 527 + intAcross;
      this.cmb_Priority.Left = 613 + intAcross;
      this.cmb_CallType.Left = 613 + intAcross;
      this.cmb_CommStatus.Left = 613 + intAcross;
      this.cmb_EndDate.Left = 613 + intAcross;
      this.cmb_EndTime.Left = 702 + intAcross;
      this.chk_Fax.Left = 722 + intAcross;
      this.cmb_From.Width = 265 + intAcross;
      this.cmb_AssnToStaff.Width = 275 + intAcross;
      this.chk_ReadReceipt.Left = 390 + intAcross;
      this.txt_To.Width = 435 + intAcross;
      this.txt_CC.Width = 435 + intAcross;
      this.txt_BCC.Width = 435 + intAcross;
      this.lbl_Stage.Left = 280 + intAcross;
      this.lbl_Weighting.Left = 280 + intAcross;
      this.cmb_Stage.Left = 344 + intAcross;
      this.cmb_Weighting.Left = 344 + intAcross;
      this.lbl_Interests.Left = 540 + intAcross;
      this.cbx_Interests.Left = 613 + intAcross;
      this.cmb_Campaign.Width = 181 + intAcross;
      // A narrower panel makes intAcross negative; at 680 wide it is -100, and this width stays at
      // the 50-pixel minimum instead of 0.
      this.txt_CampaignValue.Width = Math.Max(50, 100 + intAcross);

      // Index combos take half the extra width, rounded down: 200 gives 100, and -101 gives -51.
      int intHalfAcross = Convert.ToInt32(Math.Floor((double)intAcross / 2));

      // Only the combos used by the current index are widened; any other value of strIndexOn,
      // including empty, leaves them as they are.
      if (strIndexOn == "Client")
      {
        this.btn_ClientInfo.Left = 376 + intHalfAcross;
        this.cmb_Contact.Width = 290 + intHalfAcross;
        this.cmb_Client.Width = 290 + intHalfAcross;
        this.cmb_Job.Width = 290 + intHalfAcross;
      }
      else if (strIndexOn == "Supplier")
      {
        this.cmb_Supplier.Width = 290 + intHalfAcross;
        this.cmb_Contact.Width = 290 + intHalfAcross;
      }
      else if ((strIndexOn == "Contact") || (strIndexOn == "Prospect"))
      {
        this.btn_ClientInfo.Left = 376 + intHalfAcross;
        this.cmb_ContactProspect.Width = 290 + intHalfAcross;
        this.cmb_Contact.Width = 290 + intHalfAcross;
        // The job combo belongs to the prospect layout only when prospect WIP posting is on.
        if ((strIndexOn == "Prospect") && (RelateSettings.PostProspectWIP == "Yes"))
          this.cmb_Job.Width = 290 + intHalfAcross;
      }

      this.rdg_Indexon.Left = 613 + intAcross;

      // Both branches give the subject the same width; when the history checkbox shows, it is also
      // placed 13 pixels to the right of the subject box.
      if (this.chk_SendToHistory.Visible)
      {
        this.txt_Subject.Width = 579 + intAcross;
        this.chk_SendToHistory.Left = this.txt_Subject.Left + this.txt_Subject.Width + 13;
      }
      else
        this.txt_Subject.Width = 579 + intAcross;

			// Selecting a zero-length range at position 0 clears any text highlight left in the
			// combos after they change size.
			this.cmb_From.Select(0 , 0);
			this.cmb_Priority.Select(0 , 0);
			this.cmb_CallType.Select(0 , 0);
			this.cmb_CommStatus.Select(0 , 0);
			this.cmb_Client.Select(0 , 0);
			this.cmb_Job.Select(0 , 0);
			this.cmb_Supplier.Select(0 , 0);
			this.cmb_Contact.Select(0 , 0);
			this.cmb_Campaign.Select(0 , 0);
			this.cmb_Stage.Select(0 , 0);
			this.cmb_Weighting.Select(0 , 0);			
			this.cmb_AssnToStaff.Select(0 , 0);

      this.ResumeLayout();
		}

		/// <summary>
		/// Hides every client, job, supplier and contact lookup with its label and clears their
		/// text; for cmb_Contact it clears the empty-value display text rather than the edit text.
		/// </summary>
		private void ControlVisible()
		{
			this.lbl_Client.Visible = false;
			this.cmb_Client.Visible = false;
      this.btn_ClientInfo.Visible = false;
			this.cmb_Client.Text = "";
			this.lbl_Job.Visible = false;
			this.cmb_Job.Visible = false;
			this.cmb_Job.Text = "";
			this.lbl_Supplier.Visible = false;
			this.cmb_Supplier.Visible = false;
			this.cmb_Supplier.Text = "";
			this.lbl_Contact.Visible = false;
			this.cmb_Contact.Visible = false;
			this.cmb_Contact.Properties.NullText = "";
			this.lbl_Contacts.Visible = false;
      this.cmb_ContactProspect.Visible = false;
      this.cmb_ContactProspect.Text = "";
		}
	}
}
