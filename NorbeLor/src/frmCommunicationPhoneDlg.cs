/*
 * Backs a phone-call communication dialog. The constructor reads global settings and per-user
 * registry values to lay out an optional folder sidebar, then stores the mode, the target and the
 * communication object that later handlers read and write. When the client text changes, the
 * client ID is resolved from a "Name [Code]" string, the job list and buttons are switched on or
 * off, and the folder tree is rebuilt with the communication's folder selected. Folder trees are
 * built recursively from a DataTable of parent/child folder rows, and PopulateData loads a saved
 * call and copies its costing values into form fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Win32;

namespace NorbeLor
{
	/// <summary>
	/// frmPhoneCommunication. 
	/// </summary>
	public partial class frmCommunicationPhoneDlg : frm_Master
	{
		#region Fields (70)

		/// <summary>
		/// Base current-user registry path; each registry helper appends a backslash and a subkey
		/// name to it.
		/// </summary>
		private const string REG_PATH = @"Software\Northwind Labs\NorbeLor\";
		/// <summary>
		/// When true, cmb_Client_TextChanged returns at once, so the client text can be set without
		/// triggering lookups.
		/// </summary>
		private bool boolReturn = false;
		public bool boolCalledFromMain = false;// indicates whether called from main communication form or not
		private VelroZo.Communication objCommData;
		public string strPhoneNo = "";// to access the calling number from CTI popup event
		/// <summary>
		/// Set in the constructor to 1 January of year 1, the same value as DateTime.MinValue.
		/// </summary>
		private DateTime dtNull;
		private DialogResult DlgResult;
		/// <summary>
		/// Mode string from the constructor. "View" stops the job list from auto-selecting its
		/// first item, and makes PopulateData call RelateFunctions.MakeReadOnly on the whole form.
		/// </summary>
		private string strMode;
		/// <summary>
		/// strType, intTypeID and intUniqueID hold the constructor's strOpenFor, intOpenForID and
		/// intCommID unchanged.
		/// </summary>
		private string strType;
		private int intTypeID;
		private int intUniqueID;
		/// <summary>
		/// Set to the saved splitter distance when it is above 25, or to 120 when reading it fails.
		/// It stays 0 when the panel starts collapsed.
		/// </summary>
		private int intLastSplitPosition = 0;// index to the splitter distance
		/// <summary>
		/// Read by the show-all-folders handler: "Client", "Contact" and "Prospect" rebuild the
		/// client folder tree, and "Supplier" rebuilds the supplier tree.
		/// </summary>
		private string strIndexOn = "";
		/// <summary>
		/// Both tables are replaced on every PopulateTreeView call for their type.
		/// </summary>
		private DataTable dtClientStructure = null;// the Data table to hold the client info
		private DataTable dtSupplierStructure = null;// the Data table to hold the supplier info
		/// <summary>
		/// Set to true at the end of every cmb_Client_TextChanged pass that gets past its two early
		/// returns.
		/// </summary>
		private bool boolChanged;
		/// <summary>
		/// Saved and restored around the programmatic node selection in
		/// chk_ShowAllFolders_CheckStateChanged.
		/// </summary>
		private bool boolFolderChanged;
		private string strCmbText;
		/// <summary>
		/// Holds whether populating the job lookup for the current client returned true.
		/// </summary>
		private bool boolHasJob = false;
		public bool boolSaveClick = false;// if save button is clicked, not the close button.
		public bool boolReturnPhoneCall = false;// indicates if the Save & New button was clicked.
		private string strClType = "";// Call Type
		private string strContactName = "";// The name of the selected contact
		private DateTime dtBatchStart;// the datetime of the batch start, calculated by the system
		private DateTime dtBatchEnd;// the datetime of the batch end, calculated by the system
		private int intCID;// the source communication ID
		private int intWIPID;// the source WIP ID (if any)
		private int intCostID;// the CostID of the content that is associated with WIP (if any)
		private int intActivityID;// the cost allocation of the Cost that is associated with WIP (if any)
		private int intRateID;// the Rate of the Cost that is associated with WIP (if any)
		private double dblUnits = 0;// the Noninal Time associated with the Cost (if any)
		private double dblAccUnits = 0;// Accumulated Time 
		private int intClientID;// the ClientID
		private int intJobID;// the JobID
		private int intSupplierID;// the ID of the Supplier
		private int intStaffID;// the ID of the staff
		private int intBatchID = 0;	// the timesheet ID (if any)
		private VelroZo.TimeSheetData objTimeBatch = null;// Time Sheet object
		private int intWIPCrID = 0; // if WIP has a functional link, link the WIP to WIPcr
		private double dblNetAmount = 0;// the net amount value calculated by the unit and rate
		private double dblRateAmount = 0;// the base rate amount
		private System.TimeSpan ElapsedSpan; // TimeSpan to be used to store elapsed time logon datetime
		private System.DateTime TimerStartTime; // Start time for timer
		/// <summary>
		/// PopulateData resets this to 0 unless the referenced WIP row's TranType is "Time".
		/// </summary>
		private int intWIPRefID = 0;// to make sure that intWIPID is not zero
		private bool boolTSOffline = false;// to indicate whether using offline timesheet mode
		private bool boolGenerateTimeSheet = false;// to determine whether the user has the right to generate timesheet 
		private bool boolContact = false;	// boolean to indicate whether call was in either from or to contact.
		private bool boolChangeUnit = false;// boolean to indicate whether the user has checked on change unit manually
		private int intTickCount = 0;// intTickCount is incremented only once in the tickhandler.
		private MstHtmlEditor.MstHtmlEditor winHtml_Body;
		/// <summary>
		/// Passed to objCommData.MakeRead when a saved communication is loaded.
		/// </summary>
		private int StaffId = 0;// StaffId from the connecting form

		private DevExpress.XtraBars.BarManager barManager2;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarDockControl barDockControl1;
		private DevExpress.XtraBars.BarDockControl barDockControl2;
		private DevExpress.XtraBars.BarDockControl barDockControl3;
		private DevExpress.XtraBars.BarDockControl barDockControl4;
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
		private Relate.Controls.RelateLabel lbl_TakenBy;
		private Relate.Controls.RelateLookUpCombo cmb_TakenBy;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Label label1;
		private Relate.Controls.RelateFloatEdit txtUnits;
		private System.Windows.Forms.Panel pnl_Clock;
		private System.Windows.Forms.Panel pnl_Digit;
		private System.Windows.Forms.Label lbl_Time;
		private Relate.Controls.RelateButton btn_Clock;
		private System.Windows.Forms.Panel pnl_Subject;
		private Relate.Collection.RelateGroupHeader hd_3;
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
		private System.Windows.Forms.Label lbl_SendHistory;
		private System.Windows.Forms.CheckBox chk_SendHistory;
		private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
		private Relate.Controls.RelateLabel lbl_AssnToStaff;
		private Relate.Controls.RelateComboBox cmb_Direction;
		private System.Windows.Forms.Label lbl_Direction;
		private Relate.Controls.RelateButton btn_ClientInfo;
		private Relate.Collection.RelateGroupHeader hd_5;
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
		private Relate.Controls.RelateCheckEdit chk_Complete;
		private Relate.Controls.RelateTextEdit cmb_FromTo;
		private Relate.Controls.RelateComboBox cmb_CallType;
		private Relate.Controls.RelateLabel lbl_Staff;
		private Relate.Controls.RelateLabel lbl_FromTo;
		private Relate.Controls.RelateComboBox cmb_Priority;
		private Relate.Controls.RelateLookUpCombo cmb_Staff;
		private System.Windows.Forms.Label lbl_Priority;
		private System.Windows.Forms.Label lbl_TimeComplete;
		private Relate.Controls.RelateComboBox cmb_EndTime;
		private Relate.Controls.RelateDateEdit cmb_EndDate;
		private Relate.Controls.RelateDateEdit cmb_StartDate;
		private Relate.Controls.RelateComboBox cmb_StartTime;
		private System.Windows.Forms.Label lbl_TimeIn;
		private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
		private System.Windows.Forms.Splitter splitter1;
		private Relate.Collection.RelateGroupHeader hd_1;
		private DevExpress.XtraBars.BarDockControl barDockControl5;
		private DevExpress.XtraBars.BarDockControl barDockControl6;
		private DevExpress.XtraBars.BarDockControl barDockControl7;
		private DevExpress.XtraBars.BarDockControl barDockControl8;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraBars.BarButtonItem tbn_Previous;
		private DevExpress.XtraBars.BarButtonItem tbn_Print;
		private DevExpress.XtraBars.BarButtonItem tbn_SMS;
		private DevExpress.XtraBars.BarButtonItem tbn_SaveNew;
		private DevExpress.XtraBars.BarButtonItem tbn_SaveClose;
		private DevExpress.XtraBars.BarButtonItem tbn_Next;
		private DevExpress.XtraBars.BarButtonItem tbn_AddlInfo;
		private DevExpress.XtraBars.BarButtonItem btnSignature;
		private DevExpress.XtraBars.BarButtonItem tbn_FeesLadger;
		private DevExpress.XtraBars.BarButtonItem tbn_Communication;
		private DevExpress.XtraBars.BarButtonItem tbtn_GenerateTimeSheet;
		private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;
		private System.Windows.Forms.ImageList imageList1;
		private DevExpress.Utils.ImageCollection ils_phone;
		private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
		private System.ComponentModel.IContainer components = null;
		#endregion Fields

		#region Constructors (2)

		/// <summary>
		/// Only builds the controls. The mode, target and communication fields are not set, so
		/// objCommData stays null.
		/// </summary>
		public frmCommunicationPhoneDlg()
		{
			InitializeComponent();
		}


		/// <summary>
		/// strAddEdit becomes the mode and intCommID the communication ID. ComDO becomes the
		/// communication object that the handlers and PopulateData work through. strDir must match
		/// an item of cmb_Direction to be selected; otherwise IndexOf yields -1.
		/// </summary>
		public frmCommunicationPhoneDlg(int intStaffId, string strAddEdit, string strOpenFor,int intOpenForID,
			int intCommID, VelroZo.Communication ComDO,string strDir)
		{
			// The wait cursor stays for the whole setup and is restored on the constructor's last
			// line.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			InitializeComponent();
			// This check and the one below test the same setting. Any value but "Yes" collapses
			// the folder panel and hides its toggle button.
			if (RelateSettings.UseCommFolders != "Yes")// hide folder sidebar
			{
                splitContainer1.Panel1Collapsed = true;
                btn_ShowHide.Visible = false;
            }
			if (RelateSettings.UseCommFolders == "Yes")
			{
				// Splitter Distance
				int intSplitterPosition = 0;
				try
				{
					// A missing value comes back as an empty string, and Convert.ToInt32 then
					// throws. That falls into the catch and gives the 120 default.
					intSplitterPosition = System.Convert.ToInt32
						(GetFolderPanelWidthInRegistry("SDistance"));// to set the previously read split position.
					// A saved 180 restores a 180-pixel panel, while a saved 10 or less starts
					// collapsed at distance 10.
					if (intSplitterPosition > 25)
					{
						splitContainer1.SplitterDistance = intSplitterPosition;
						intLastSplitPosition = intSplitterPosition;
						btn_ShowHide.ToolTip = "Hide Folders";
					}
					else
					{
						splitContainer1.Panel1Collapsed = true;
						splitContainer1.SplitterDistance = 10;
						btn_ShowHide.ToolTip = "Show Folders";

					}
				}
				catch
				{
					// Unreadable or missing widths fall back to a visible 120-pixel panel.
					splitContainer1.SplitterDistance = 120;
					intLastSplitPosition = 120;
					btn_ShowHide.ToolTip = "Hide Folders";
				}

				// check All Comm
				string strCheckStatus = GetExpandAllCommInRegistry("AllCommExpandStat");
				// Only "Yes" checks the box, and "No" or a missing value unchecks it. Any other
				// stored text leaves the designer's state.
				if (strCheckStatus == "Yes")
				{
					chk_ExpandAllFolders.CheckState = CheckState.Checked;
				}
				if (strCheckStatus == "No" || strCheckStatus == "")
				{
					chk_ExpandAllFolders.CheckState = CheckState.Unchecked;
				}
				// The handler is attached only after the saved state is applied, so restoring the
				// state does not fire it. It is attached only when folders are in use.
				chk_ExpandAllFolders.CheckStateChanged += new System.EventHandler(this.chk_ExpandAllFolders_CheckStateChanged);
			}
			// Without departments, all folders are always shown and the box is locked, so
			// PopulateTreeView asks for department 0.
			if (RelateSettings.UseDepartment != "Yes")
			{
				chk_ShowAllFolders.CheckState = CheckState.Checked;
				chk_ShowAllFolders.Enabled = false;
			}
			cmb_Direction.SelectedIndex = cmb_Direction.Items.IndexOf(strDir);
			strMode = strAddEdit;
			strType = strOpenFor;
			intTypeID = intOpenForID;
			intUniqueID = intCommID;
			StaffId = intStaffId;
			dtNull = new DateTime(1, 1, 1);
			DlgResult = DialogResult.None;
			objCommData = new VelroZo.Communication();
			// From here the handlers and PopulateData read and write client, supplier, folder and
			// costing values through ComDO.
			objCommData = ComDO ;

			this.Text = "Phone (" + strDir + ")";

			// "Yes" shows the 67-pixel campaign area. Otherwise height 0 hides it, and its editors
			// leave the tab order so Tab cannot land on hidden fields.
			if (RelateFunctions.GetShowDetailFromRegistry("Phone") == "Yes")
			{
				pnl_Hide.Height = 67;
			}
			else
			{
				pnl_Hide.Height = 0;
				cmb_Campaign.TabStop = false;
				txt_CampaignValue.TabStop = false;
				cmb_Stage.TabStop = false;
				cmb_Weighting.TabStop = false;
				cbx_Interests.TabStop = false;
			}
			// Global counter raised once per dialog built with this constructor.
			RelateVariables.gCommPhoneDialogOccurance = RelateVariables.gCommPhoneDialogOccurance + 1;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		#endregion Constructors

		#region Methods (17)

		// Private Methods (17) 

		private void cmb_Client_TextChanged(object sender, System.EventArgs e)
		{
			// In the Architects layout the client combo is read-only, so text pushed in by
			// cmb_Job_TextChanged stops here.
			if (boolReturn) return;
			if (this.cmb_Client.ReadOnly == true) return;

			// The text is resolved by GetClientID, e.g. "Alpha [A1]" is looked up as name "Alpha"
			// with code "A1".
			string strComboValue = this.cmb_Client.Text.Trim();
			if (strComboValue.Length > 0)
			{
				objCommData.ClientID = GetClientID(strComboValue);
				// An ID above 0 means the client was found. Its Contact1 column fills the contact
				// box and the communication button is enabled.
				if (objCommData.ClientID > 0)
				{
					this.cmb_Contact.Text = RelateFunctions.GetString("Client", "Contact1", this.objCommData.ClientID, "ID").Trim();
					this.tbn_Communication.Enabled = true;
					// populate Job
					if (IsClient(strComboValue))
					{
						// IsClient is true only when the text carried a bracketed code and
						// resolved to an ID. A bare name that still resolves gets no jobs and no
						// fees ledger.
						RelateFunctions.MakeEnabled(cmb_Job, true);
						// Jobs are limited to rows whose ClientID is the resolved client's ID.
						bool boolResult = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name",
							"Where ClientID = " + this.objCommData.ClientID.ToString() + " ");
						boolHasJob = boolResult;
						if (boolResult == true)
						{
							// An existing job text is kept; only an empty one gets the first item.
							if (strMode != "View" && this.cmb_Job.Text.Length == 0) this.cmb_Job.ItemIndex = 0; // if not Preview Mode, highlight first item.
						}
						tbn_FeesLadger.Enabled = true;
					}
					else
					{
						// Without a bracketed code, the job is cleared and locked and the fees
						// ledger is disabled.
						this.cmb_Job.Text = "";
						RelateFunctions.MakeReadOnly(cmb_Job, true);
						lbl_Job.ReadOnly = true;
						tbn_FeesLadger.Enabled = false;
					}
					// populate Folder - This activity must be placed at last since event listeners are populated here.
					if (RelateSettings.UseCommFolders == "Yes")
					{
						string strFolderID = PopulateTreeView("Client");
						// PopulateTreeView returns the communication's FolderID as text. "0" means
						// no folder is set, so the global default client folder is used instead.
						if (strFolderID == "0")
						{
							try
							{
								strFolderID = System.Convert.ToString(RelateVariables.DefClientFolderID);
							}
							catch
							{
								strFolderID = "0";
							}
						}
						// Find matches node Name keys, which AddChildNodes sets to FolderIDs,
						// searching all levels.
						TreeNode[] arrSelNodes = tvw_Generic.Nodes.Find(strFolderID, true);// find the folder in treeview and set it to selected folder.
						if (arrSelNodes.Length > 0)
						{
							tvw_Generic.SelectedNode = arrSelNodes[0];
							// The root node is named "0", so selecting it hides the footer; any
							// other folder shows its full path in the footer.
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
					// An unresolved client clears and locks the job, disables the tree and both
					// buttons, and hides the footer.
					pnl_FolderFooter.Visible = false;
					tvw_Generic.Enabled = false;
					this.cmb_Job.Text = "";
					RelateFunctions.MakeReadOnly(cmb_Job, true);
					lbl_Job.ReadOnly = true;
					tbn_Communication.Enabled = false;
					tbn_FeesLadger.Enabled = false;
				}
			}
			else
			{
				// Empty client text gets the same reset as an unresolved client.
				pnl_FolderFooter.Visible = false;
				tvw_Generic.Enabled = false;
				this.cmb_Job.Text = "";
				RelateFunctions.MakeReadOnly(cmb_Job, true);
				lbl_Job.ReadOnly = true;
				tbn_Communication.Enabled = false;
				this.tbn_FeesLadger.Enabled = false;
			}
			boolChanged = true;
		}

		private void chk_ShowAllFolders_CheckStateChanged(System.Object sender, System.EventArgs e)
		{
			string strCheckedNode = "";
			// Contacts and prospects are indexed into the client tree, so they rebuild from the
			// client's folders.
			if (strIndexOn == "Client" || strIndexOn=="Contact" || strIndexOn=="Prospect") strCheckedNode = PopulateTreeView("Client");
			if (strIndexOn == "Supplier") strCheckedNode = PopulateTreeView(strIndexOn);
			TreeNode[] arr_SelNodes = tvw_Generic.Nodes.Find(strCheckedNode, true);
			bool boolStatus = boolFolderChanged; // currently, events can fire while programmatically activating the selected node. This skips the activity above.

			if (arr_SelNodes.Length > 0 ) tvw_Generic.SelectedNode = arr_SelNodes[0];
			boolFolderChanged = boolStatus;
		}

		private string GetClientNameCode(int intClientID)
		{
			string strNameCode = "";
			string strClientName = "";
			try
			{
				SqlConnection aConnection = new SqlConnection(RelateVariables.ConnectionString);
				if (aConnection.State == System.Data.ConnectionState.Open) aConnection.Close();
				aConnection.Open();
				// The Left Join keeps a client row that has no Name row. The name then reads as an
				// empty string.
				SqlCommand aSqlCommand = new SqlCommand("Select C.Code as ClientCode,N.Name as ClientName from Client C Left Join Name N on N.ID = C.NameID Where C.ID = @ClientID", aConnection);
				aSqlCommand.Parameters.AddWithValue("@ClientID", intClientID);
				SqlDataReader sdrReader = aSqlCommand.ExecuteReader();
				// Only the first row is read. With no row, the method returns an empty string.
				if (sdrReader.Read())
				{
					strClientName = sdrReader["ClientName"].ToString().Trim();
					// Name "Alpha" with code "A1" gives "Alpha [A1]", the shape GetClientID parses
					// back; an empty code gives the name alone.
					if (sdrReader["ClientCode"].ToString().Trim().Length > 0)
					{
						strNameCode = strClientName + " [" + sdrReader["ClientCode"].ToString().Trim() + "]";
					}
					else
					{
						strNameCode = strClientName.Trim();
					}
				}
				sdrReader.Close();
				aSqlCommand.Dispose();
				aConnection.Close();
			}
			catch (Exception)
			{
			}
			// Any exception above is swallowed, and whatever was built so far is returned,
			// trimmed.
			return strNameCode.Trim();
		}

		private void cmb_Staff_SelectedValueChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// For "In", the external party takes the upper row (Top 34, tab index 1) with staff below.
		/// Any other text, including empty, is laid out as Out with staff first.
		/// </summary>
		private void ChangeDirection()
		{
			// change direction.
			if (this.cmb_Direction.Text == "In")
			{
				this.Text = "Phone (In)";
				lbl_FromTo.Text = "From";
				lbl_FromTo.Top = 36;
				cmb_FromTo.Top = 34;
				cmb_FromTo.TabIndex = 1;
				lbl_Staff.Text = "To";
				lbl_Staff.Top = 60;
				cmb_Staff.Top = 58;
				cmb_Staff.TabIndex = 2;
			}
			else
			{
				this.Text = "Phone (Out)";
				lbl_Staff.Text = "From";
				lbl_Staff.Top = 36;
				cmb_Staff.Top = 34;
				cmb_Staff.TabIndex = 1;
				lbl_FromTo.Text = "To";
				lbl_FromTo.Top = 60;
				cmb_FromTo.Top = 58;
				cmb_FromTo.TabIndex = 2;
			}
			this.cmb_FromTo.Select(0, 0); // deselect
			this.cmb_Staff.Select(0, 0);// deselect
		}

		/// <summary>
		/// Builds a comma-terminated list of Service IDs for the checked interest items, looking
		/// each up by its description. Checked IDs 3 and 7 give "3,7,", and no checks give "".
		/// RefreshServiceList reads the same format.
		/// </summary>
		private string GetServicesUsed()
		{
			string strServicesUsed = "";
			for (int i = 0; i < this.cbx_Interests.Items.Count; i++)
			{
				if (cbx_Interests.GetItemChecked(i) == true)
				{
					strServicesUsed = strServicesUsed + RelateFunctions.GetID("Service", "Description",
						cbx_Interests.Items[i].ToString()) + ",";
				}
			}
			return strServicesUsed;

		}

		/// <summary>
		/// Rebuilds tvw_Generic for the client or supplier ID in objCommData and returns the
		/// communication's FolderID as text for the caller to select. Any other ref type leaves the
		/// tree unchanged but still returns the folder ID.
		/// </summary>
		private string PopulateTreeView(string strRefType)
		{
			VelroZo.FolderInfo objFolder = new VelroZo.FolderInfo();
			objFolder.ConnStr = RelateVariables.ConnectionString;
			if (strRefType == "Client")
			{
				dtClientStructure = new System.Data.DataTable();
				if (chk_ShowAllFolders.Checked)
				{// Get all folder references irrespective of Dept.
					dtClientStructure = objFolder.FetchClientFolderInfo(objCommData.ClientID, "Client", 0);
				}
				else
				{// Get folder reference related to the dept. of logged in staff alone
					dtClientStructure = objFolder.FetchClientFolderInfo(objCommData.ClientID, "Client", RelateVariables.DeptID);
				}
				CreateDefaultFolderTree(tvw_Generic, dtClientStructure);
				// The client branch only sets the tree's enabled state and leaves the footer
				// alone, unlike the supplier branch.
				if (objCommData.ClientID == 0) tvw_Generic.Enabled = false;
				else tvw_Generic.Enabled = true;
			}
			if (strRefType == "Supplier")
			{
				dtSupplierStructure = new DataTable();
				if (chk_ShowAllFolders.Checked)
				{// Get all folder references irrespective of Dept.
					dtSupplierStructure = objFolder.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", 0);
				}
				else
				{// Get folder reference related to the dept. of logged in staff alone
					dtSupplierStructure = objFolder.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", RelateVariables.DeptID);
				}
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
			string strCheckedNode = "";
			try
			{
				// If the conversion throws, "0" is used, which is the root node's name.
				strCheckedNode = System.Convert.ToString(objCommData.FolderID);

			}
			catch
			{
				strCheckedNode = "0";
			}

			return strCheckedNode;
		}

		/// <summary>
		/// Replaces the tree with one unnamed root, named "0", holding the folder hierarchy that
		/// starts at rows whose ParentFolderID is 0.
		/// </summary>
		private void CreateDefaultFolderTree(TreeView treeView, DataTable dtFolderStructure)
		{
			treeView.Nodes.Clear();
			TreeNode rootNode = new TreeNode("");
			
			
			rootNode.Name = "0";
			// BeginUpdate and EndUpdate suspend repainting while nodes are added and expanded.
			treeView.BeginUpdate();
			AddChildNodes(rootNode, 0, dtFolderStructure);
			treeView.Nodes.Add(rootNode);
			// The current selection is kept if there is one. Otherwise the collapsed branch
			// selects the root.
			TreeNode thisNode = treeView.SelectedNode;
			if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
			{
				treeView.ExpandAll();
				if (thisNode != null)
				{
					treeView.SelectedNode = thisNode;
					treeView.SelectedNode.EnsureVisible();
				}
			}
			else
			{
				// The collapsed view expands only the selected node, so its direct children stay
				// visible.
				treeView.CollapseAll();
				if (thisNode == null)
					treeView.SelectedNode = rootNode;
				else
					treeView.SelectedNode = thisNode;
				treeView.SelectedNode.Expand();
				treeView.SelectedNode.EnsureVisible();
			}
			treeView.EndUpdate();
		}

		/// <summary>
		/// Attached only in the Architects layout. The job code is taken from the code/description
		/// text and resolved to a Job ID and then its ClientID. The client combo then shows that
		/// client as "Name [Code]".
		/// </summary>
		private void cmb_Job_TextChanged(object sender, System.EventArgs e)
		{
			string strJobCode = "";
			int intJobID = 0;
			int intClientID = 0;
			// Empty job text leaves the client text unchanged.
			if (this.cmb_Job.Text.Trim() != "")
			{
				strJobCode = RelateFunctions.GetCodeFromCodeDescCombo(this.cmb_Job.Text.Trim());
				intJobID = RelateFunctions.GetID("Job", "Code", strJobCode);
				intClientID = RelateFunctions.GetClientID("Job", "ClientID", intJobID);
				this.cmb_Client.Text = GetClientNameCode(intClientID).Trim();
			}
		}

		/// <summary>
		/// Splits at the last brackets: "Alpha [A1]" gives name "Alpha" and code "A1". A "[" at
		/// index 0, a missing bracket, or "]" before "[" sends the whole text as the name with an
		/// empty code. Empty input returns 0 without a lookup.
		/// </summary>
		private int GetClientID(string strComboValue)
		{
			int intClientID = 0;
			string strClientName = "";
			string strClientCode = "";
			strComboValue = strComboValue.Trim();
			if (strComboValue.Length > 0)
			{
				int intStartCode = strComboValue.LastIndexOf("[");
				int intEndCode = strComboValue.LastIndexOf("]");
				if (intStartCode > 0 && intEndCode > 0)
				{
					if (intEndCode > intStartCode)
					{
						strClientCode = strComboValue.Substring(intStartCode + 1, (intEndCode - intStartCode) - 1);
						strClientName = strComboValue.Substring(0, intStartCode);
						strClientName = strClientName.Trim();
					}
					else strClientName = strComboValue;
				}
				else strClientName = strComboValue;
				intClientID = objCommData.GetClientIDByCodeAndName(strClientName, strClientCode);
			}
			return intClientID;
		}

		/// <summary>
		/// Only for registration type "Architects". It moves the job row above the client, fills
		/// the job list with every job and wires cmb_Job_TextChanged. It also locks the client
		/// combo so the client follows the chosen job.
		/// </summary>
		private void ChangeClientJobLocation()
		{
			if (RelateVariables.RegistrationType.Trim() == "Architects")
			{
				lbl_Job.Location = new System.Drawing.Point(8, 118);
				cmb_Job.Location = new System.Drawing.Point(75, 114);
				RelateFunctions.PopulateDescLookUpCombo(this.cmb_Job, "Job", "Code", "Name");
				cmb_Job.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
				lbl_Client.Location = new System.Drawing.Point(8, 140);
				cmb_Client.Location = new System.Drawing.Point(75, 137);
				lbl_Client.ReadOnly = true;
				cmb_Client.ReadOnly = true;
				rdg_Indexon.Enabled = false;
				btn_ClientInfo.Visible = false;
			}
		}

		/// <summary>
		/// Depth-first: each row whose ParentFolderID equals parentId becomes a node named by its
		/// FolderID, then recursion adds that folder's children. Rows (1, parent 0) and (2, parent
		/// 1) give root, then 1, then 2.
		/// </summary>
		private void AddChildNodes(TreeNode tnRoot, int parentId, DataTable dtClientFolderStructure)
		{
			DataRow[] childRows = dtClientFolderStructure.Select("ParentFolderID=" + parentId);
			for (int i = 0; i < childRows.Length; i++)
			{
				DataRow dr = childRows[i];
				TreeNode childNode = new TreeNode(dr["FolderDesc"].ToString());
				childNode.Name = System.Convert.ToInt32(dr["FolderID"]).ToString();
				tnRoot.Nodes.Add(childNode);
				AddChildNodes(childNode, System.Convert.ToInt32(dr["FolderID"]), dtClientFolderStructure);
			}
		}

		/// <summary>
		/// Writes under the CheckStatusPhn subkey, creating it if needed.
		/// GetShowAllFolderStatusInRegistry reads the same subkey.
		/// </summary>
		private void SetShowAllFolderStatusInRegistry(string strFieldName, string strCheckStatus)
		{
			//Check the current User Key
			RegistryKey regkeyVersionCurrentUser = Registry.CurrentUser;
			//Opens ( Creates if it does not exist)  SubKey
			RegistryKey regkeyTimerSettings = regkeyVersionCurrentUser.CreateSubKey(REG_PATH + @"\" + "CheckStatusPhn");
			regkeyTimerSettings.SetValue(strFieldName, strCheckStatus);
			regkeyVersionCurrentUser.Close();
		}

		/// <summary>
		/// Reloads the interest list and unchecks everything. It then checks each item whose value
		/// equals the description of a Service ID in the list. "3,7," checks the items for IDs 3
		/// and 7 and skips the empty piece after the last comma.
		/// </summary>
		private void RefreshServiceList(string strServicesPos)
		{
			RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");

			string strService = "";
			string[] arrServicesPos = null;
			// UnCheck all list items
			for (int i = 0; i <= this.cbx_Interests.Items.Count - 1; i++)
			{
				this.cbx_Interests.SetItemCheckState(i, CheckState.Unchecked);
			}
			arrServicesPos = strServicesPos.Split(Convert.ToChar(","));
			foreach (Object objAsset in arrServicesPos)
			{
				if (objAsset.ToString().Trim().Length > 0)
				{
					strService = RelateFunctions.GetString("Service", "Description", System.Convert.ToInt32(objAsset.ToString().Trim()));
					// IDs with no description are skipped.
					if (strService.Trim() != "")
					{
						foreach (CheckedListBoxItem item2 in this.cbx_Interests.Items)
						{
							if (item2.Value.Equals(strService))
							{
								item2.CheckState = CheckState.Checked;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the stored value as text, or an empty string when the subkey or the value is
		/// missing.
		/// </summary>
		private string GetShowAllFolderStatusInRegistry(string strFieldName)
		{
			string strCheckStatus = "";
			//Check the user Key.
			RegistryKey regkeyVersionCurrentUser = Registry.CurrentUser;
			//Opens SubKey
			RegistryKey regkeyTimerSettings = regkeyVersionCurrentUser.OpenSubKey(REG_PATH + @"\" + "CheckStatusPhn");
			if (regkeyTimerSettings != null)
			{
				if (regkeyTimerSettings.GetValue(strFieldName) == null)
				{
					strCheckStatus = "";
				}
				else
				{
					strCheckStatus = regkeyTimerSettings.GetValue(strFieldName).ToString();
				}

			}
			regkeyVersionCurrentUser.Close();
			return strCheckStatus;
		}

		/// <summary>
		/// Writes under the SplitterPhnlg subkey. The constructor reads it back through
		/// GetFolderPanelWidthInRegistry as "SDistance".
		/// </summary>
		private void SetFolderPanelWidthInRegistry(string strFieldName, string strCheckStatus)
		{
			//Check the current User Key
			RegistryKey regkeyVersionCurrentUser = Registry.CurrentUser;
			//Opens ( Creates if it does not exist)  SubKey
			RegistryKey regkeyTimerSettings = regkeyVersionCurrentUser.CreateSubKey(REG_PATH + @"\"
				+ "SplitterPhnlg");
			regkeyTimerSettings.SetValue(strFieldName, strCheckStatus);
			regkeyVersionCurrentUser.Close();
		}

		/// <summary>
		/// Parses like GetClientID but returns true only when the ID resolves and a non-empty code
		/// sat inside the brackets. "Alpha" alone, or "Alpha []", returns false even if the name
		/// resolves.
		/// </summary>
		private bool IsClient(string strComboValue)
		{
			int intClientID = 0;
			string strClientName = "";
			string strClientCode = "";
			strComboValue = strComboValue.Trim();
			if (strComboValue.Length > 0)
			{
				int intStartCode = strComboValue.LastIndexOf("[");
				int intEndCode = strComboValue.LastIndexOf("]");
				if (intStartCode > 0 && intEndCode > 0)
				{
					if (intEndCode > intStartCode)
					{
						strClientCode = strComboValue.Substring(intStartCode + 1, (intEndCode - intStartCode) - 1);
						strClientName = strComboValue.Substring(0, intStartCode);
						strClientName = strClientName.Trim();
					}
					else strClientName = strComboValue;
				}
				else strClientName = strComboValue;
				intClientID = objCommData.GetClientIDByCodeAndName(strClientName, strClientCode);
			}
			if (intClientID > 0 && strClientCode.Length > 0) return true;
			else return false;
		}

		/// <summary>
		/// Returns an empty string when the subkey or value is missing. The constructor's
		/// conversion then throws, which leads to the 120-pixel default.
		/// </summary>
		private string GetFolderPanelWidthInRegistry(string strFieldName)
		{
			string strCheckStatus = "";
			//Check the user Key.
			RegistryKey regkeyVersionCurrentUser = Registry.CurrentUser;
			//Opens SubKey
			RegistryKey regkeyTimerSettings = regkeyVersionCurrentUser.OpenSubKey(REG_PATH + @"\" + "SplitterPhnlg");
			if (regkeyTimerSettings != null)
			{
				if (regkeyTimerSettings.GetValue(strFieldName) == null)
				{
					strCheckStatus = "";
				}
				else
				{
					strCheckStatus = regkeyTimerSettings.GetValue(strFieldName).ToString();
				}
			}
			regkeyVersionCurrentUser.Close();
			return strCheckStatus;
		}

		/// <summary>
		/// Loads communication i_UniqueID through objCommData.FetchData, fills the controls, marks
		/// it read for StaffId and copies the costing values into form fields. If the fetch fails,
		/// it shows objCommData.ErrorMsg and returns false.
		/// </summary>
		private bool PopulateData(int i_UniqueID)
		{
			this.objCommData.ID = i_UniqueID;
			if (this.objCommData.FetchData())
			{
				SetValueToControls();
				if (strMode == "View") RelateFunctions.MakeReadOnly(this, false);
				objCommData.MakeRead("Y",StaffId);
				intWIPID = objCommData.WIPID;
				intActivityID = objCommData.ActivityID;
				intCostID = objCommData.CostID;
				intRateID = objCommData.RateID;
				this.dblNetAmount = objCommData.Amount;
				this.dblUnits = objCommData.Unit;
				this.dblRateAmount = objCommData.RateAmount;
				intRateID = objCommData.RateID;
				txtUnits.dblValue = dblUnits;
				intWIPRefID = objCommData.WIPRefID;
				string strTranType = RelateFunctions.GetString("WIP", "TranType", intWIPRefID);
				// Units are kept only for a Time entry in WIP. Any other TranType zeroes
				// intWIPRefID, which clears the units and leaves the clock enabled. A Time link
				// disables the clock.
				if (strTranType != "Time")
				{
					intWIPRefID = 0;
				}
				if (intWIPRefID > 0) btn_Clock.Enabled = false;
				if (intWIPRefID <= 0)
				{
					txtUnits.dblValue = 0;
					dblUnits = 0;
				}
				return true;
			}
			else
			{
				RelateMessage.ShowException("Open Communications - Phone", objCommData.ErrorMsg);
				return false;
			}
		}

		/// <summary>
		/// Reads the CheckExpandAllBrwNew subkey. The constructor treats "Yes" as expand-all and
		/// "No" or an empty result as collapsed.
		/// </summary>
		private string GetExpandAllCommInRegistry(string strFieldName)
		{
			string strCheckStatus = "";
			//Check the user Key.
			RegistryKey regkeyVersionCurrentUser = Registry.CurrentUser;
			//Opens SubKey
			RegistryKey regkeyTimerSettings = regkeyVersionCurrentUser.OpenSubKey(REG_PATH + @"\" + "CheckExpandAllBrwNew");
			if (regkeyTimerSettings != null)
			{
				if (regkeyTimerSettings.GetValue(strFieldName) == null)
				{
					strCheckStatus = "";
				}
				else
				{
					strCheckStatus = regkeyTimerSettings.GetValue(strFieldName).ToString();
				}
			}
			regkeyVersionCurrentUser.Close();
			return strCheckStatus;
		}

		#endregion Methods
	}
}
