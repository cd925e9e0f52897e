/*
 * Shows a modal staff picker: it loads rows from the Staff table into a grid and, when the user
 * confirms, hands back the chosen staff member's ID, code and name through public properties. Each
 * constructor sets a mode (all staff, workflow, a Partner/Manager/PartnerManager selection, or a
 * selection that hides one staff ID), and that mode decides which of three fetch routines fills
 * the single shared DataSet that the grid is bound to. Filtering happens in two places: the Find
 * box re-fetches and then deletes rows that do not match, while typing anywhere else opens a
 * fast-search box that only moves grid focus. The "StaffStatus" registry value, grid layout and
 * window size are read when the form opens and saved when it closes.
 */
namespace NorbeLor
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using Relate;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraTreeList;
	using DevExpress.XtraTabbedMdi;

	/// <summary>
	/// Modal lookup dialog built on frm_Master. Callers may preset StaffId, StaffCode or
	/// StaffCodeAndName before showing it so Load can focus that row, and read the same properties
	/// back after a DialogResult of OK.
	/// </summary>
	public class frm_StaffLkpBrw : NorbeLor.frm_Master
	{
		/// <summary>
		/// Caller-supplied ID whose meaning depends on strSelection: for "Partner" it is a manager
		/// ID whose partner is looked up, and for "Manager" it is a partner ID matched against
		/// S.PartnerId. Zero or less turns that extra filter off.
		/// </summary>
		private int intPassID = 0;
		/// <summary>
		/// Result fields behind the public properties. They are inputs for preselection in Load and
		/// outputs written by ReturnValue.
		/// </summary>
		private int intStaffId = 0;
		private int intSelfID = 0;
		private string StrCode = "";
		private string strName = "";
		private string strCodeAndName = "";
		/// <summary>
		/// Selection mode: "Partner", "Manager", "PartnerManager" or empty. It chooses both the
		/// query branch and the window title.
		/// </summary>
		private string strSelection = "";
		/// <summary>
		/// When true, FetchData ignores access rights and the selection and loads every staff
		/// member with an 'Active' status. Load also hides chkActive in this mode.
		/// </summary>
		private bool boolAllStaff = false;
		private bool boolAdd = true;
		private bool boolEdit = true;
		private bool boolDelete = true;
		/// <summary>
		/// When false, FetchData skips the GetAccessRightSQL fragment. FetchSelfData always applies
		/// it, whatever this is set to.
		/// </summary>
		private bool boolUseAccessGrp = true;
		/// <summary>
		/// One DataSet reused by every fetch; its Tables[0] is the grid's data source. It is
		/// cleared and refilled rather than replaced, so the binding stays in place.
		/// </summary>
		private DataSet dtSet = new DataSet();

		private System.Data.SqlClient.SqlConnection sqlConn;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private System.Windows.Forms.Panel pnl_Centre;
		private DevExpress.XtraGrid.Columns.GridColumn gridcol_Code;
		private DevExpress.XtraGrid.Columns.GridColumn gridCol_Name;
		private DevExpress.XtraGrid.Columns.GridColumn gridcol_Id;
		private Relate.Controls.RelateGridControl rgridctrl_StaffMaster;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewStaffMaster;	
		/// <summary>
		/// Location passed to the workflow constructor.
		/// </summary>
		private string Location = "";
		/// <summary>
		/// Set only by the workflow constructor. It sends the unchecked-Active paths in FindRoutine
		/// and btn_Clear_Click to FetchWorkflowStaffData.
		/// </summary>
		private bool boolWorkflow = false;
		/// <summary>
		/// Window title as last set by a fetch ("Select Staff", "Select Partner", and so on). It is
		/// restored when the grid filter is cleared so that " [Filtered]" can be removed.
		/// </summary>
		private string strText = "";
		private DevExpress.XtraGrid.Columns.GridColumn gridcol_AddrID;
		private System.Windows.Forms.Panel pnl_Find;
		private Relate.Controls.RelateCheckEdit chk_Anywhere;
		private Relate.Controls.RelateButton btn_Clear;
		private Relate.Controls.RelateButton btn_Find;
		private System.Windows.Forms.Label lbl_Find;
		private Relate.Controls.RelateTextEdit txt_Find;
		private Relate.Controls.RelateButton btn_Cancel;
		private Relate.Controls.RelateButton btn_OK;
		private DevExpress.XtraEditors.Repository.PersistentRepository StaffRepos;
		private System.Windows.Forms.Panel pnl_SpeedSearch;
		private System.Windows.Forms.Panel pnl_SpeedSearch1;
		private Relate.Controls.RelateTextEdit txt_SpeedSearch;
		private Relate.Collection.RelateGroupHeader relateGroupHeader1;
		private System.Windows.Forms.Label label1;
		private Relate.Controls.RelateCheckEdit chkActive;
		/// <summary>
		/// True only with the self-excluding constructor. It makes every re-fetch go through
		/// FetchSelfData so the excluded ID stays hidden.
		/// </summary>
		private bool boolPartnerManagerStatus = false;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lbl_RecCnt;
		private  System.ComponentModel.IContainer components;

		/// <summary>
		/// Preselection input before the form loads and selected ID after ReturnValue. ReturnValue
		/// resets it to 0 when no row is focused.
		/// </summary>
		public int StaffId
		{
			get
			{
				return intStaffId;
			}
			set
			{
				intStaffId = value;
			}
		}

		public string StaffCode
		{
			get
			{
				return StrCode;
			}
			set
			{
				StrCode = value;
			}
		}

		public string StaffName
		{
			get
			{
				return strName;
			}
			set
			{
				strName = value;
			}
		}

		/// <summary>
		/// Code and name joined by four spaces, e.g. "ABC" and "Jane Roe" give "ABC    Jane Roe".
		/// Load looks this up first when it is not blank.
		/// </summary>
		public string StaffCodeAndName
		{
			get
			{
				return strCodeAndName;
			}
			set
			{
				strCodeAndName = value;
			}
		}

		/// <summary>
		/// Write-only hook. Each data routine copies the application-wide RelateVariables.Conn into
		/// sqlConn before it builds its command.
		/// </summary>
		private SqlConnection Connection
		{
			set 
			{
				sqlConn = value;
			}
		}

		// To initialize with all staff list.
		public frm_StaffLkpBrw()
		{
			// Default mode: every active staff member, with access rights and the selection
			// ignored.
			InitializeComponent();

			intPassID = 0;
			boolAllStaff = true;
			boolAdd = false;
			boolEdit = false;
			boolDelete = false;

            // BeginUpdate/EndUpdate stop the grid repainting while the table is filled; each
            // BeginUpdate here is paired with the EndUpdate below it.
            gridViewStaffMaster.BeginUpdate();
			// The saved "StaffStatus" value from the last close decides whether the list starts
			// filtered to active staff. Any value other than "Active", including empty, loads
			// without the status filter.
			string Val = RelateFunctions.GetFromRegistry("StaffStatus");
			if(Val == "Active")
			{
				chkActive.Checked = true;
				FetchData(Val);
			}
			else
			{
				chkActive.Checked = false;
				FetchData();
			}			
			gridViewStaffMaster.EndUpdate();

            // The designer sets EnterMoveNextControl to true; turning it off lets Enter in the
            // fast-search box close the panel (txt_SpeedSearch_KeyDown) instead of moving focus.
            txt_SpeedSearch.EnterMoveNextControl = false;
		}

		/// <summary>
		/// Workflow mode: the rows come from FetchWorkflowStaffData, which filters by the logged-on
		/// user's staff type and the "Show All Staff" right rather than by the registry status.
		/// </summary>
		public frm_StaffLkpBrw(string strLocation)
		{
			InitializeComponent();

			intPassID = 0;
			boolAllStaff = true;
			boolAdd = false;
			boolEdit = false;
			boolDelete = false;
			// The workflow constructor does not call FetchData, so this.Text and strText are not
			// set here.
			Location = strLocation;
			boolWorkflow = true;

			gridViewStaffMaster.BeginUpdate();
			FetchWorkflowStaffData();			
			gridViewStaffMaster.EndUpdate();

            txt_SpeedSearch.EnterMoveNextControl = false;
		}
		
		/// <summary>
		/// Unfiltered staff list with caller-chosen add/edit/delete flags; strSelection stays
		/// empty, so FetchData takes its general "S.ID &gt; 0" branch.
		/// </summary>
		public frm_StaffLkpBrw(bool Add, bool Edit, bool Delete)
		{
			InitializeComponent();

			intPassID = 0;
			boolAdd = Add;
			boolEdit = Edit;
			boolDelete = Delete;

			gridViewStaffMaster.BeginUpdate();
			string Val = RelateFunctions.GetFromRegistry("StaffStatus");
			if(Val == "Active")
			{
				chkActive.Checked = true;
				FetchData(Val);
			}
			else
			{
				chkActive.Checked = false;
				FetchData();
			}
			gridViewStaffMaster.EndUpdate();

            txt_SpeedSearch.EnterMoveNextControl = false;
		}

		/// <summary>
		/// Selection mode. The three named selections turn off add/edit/delete; any other string,
		/// including empty, turns them on and falls through to the general query branch.
		/// </summary>
		public frm_StaffLkpBrw(string SelectionCriteria, int ID)
		{
			InitializeComponent();

			intPassID = ID;
			strSelection = SelectionCriteria;

			// String comparisons here are exact and case-sensitive, so "partner" would be treated
			// as an unknown selection.
			if(strSelection == "PartnerManager")
			{
				boolAdd = false;
				boolEdit = false;
				boolDelete = false;
			}
			else if(strSelection == "Partner")
			{
				boolAdd = false;
				boolEdit = false;
				boolDelete = false;
			}
			else if (strSelection == "Manager")
			{
				boolAdd = false;
				boolEdit = false;
				boolDelete = false;
			}
			else
			{
				boolAdd = true;
				boolEdit = true;
				boolDelete = true;
			}

			gridViewStaffMaster.BeginUpdate();
			string Val = RelateFunctions.GetFromRegistry("StaffStatus");
			if(Val == "Active")
			{
				chkActive.Checked = true;
				FetchData(Val);
			}
			else
			{
				chkActive.Checked = false;
				FetchData();
			}
			gridViewStaffMaster.EndUpdate();

            txt_SpeedSearch.EnterMoveNextControl = false;
		}

		/// <summary>
		/// Same as the two-argument selection constructor, but SelfID is left out of the list and
		/// all loading goes through FetchSelfData.
		/// </summary>
		public frm_StaffLkpBrw(string SelectionCriteria, int ID, int SelfID)
		{
			InitializeComponent();

			// Must be set before any fetch so that later Find, Clear and Active-toggle calls keep
			// using FetchSelfData.
			boolPartnerManagerStatus = true;
			intPassID = ID;
			intSelfID = SelfID;
			strSelection = SelectionCriteria;

			if(strSelection == "PartnerManager")
			{
				boolAdd = false;
				boolEdit = false;
				boolDelete = false;
			}
			else if(strSelection == "Partner")
			{
				boolAdd = false;
				boolEdit = false;
				boolDelete = false;
			}
			else if (strSelection == "Manager")
			{
				boolAdd = false;
				boolEdit = false;
				boolDelete = false;
			}
			else
			{
				boolAdd = true;
				boolEdit = true;
				boolDelete = true;
			}

			gridViewStaffMaster.BeginUpdate();
			string Val = RelateFunctions.GetFromRegistry("StaffStatus");
			if(Val == "Active")
			{
				chkActive.Checked = true;
				FetchSelfData(Val);
			}
			else
			{
				chkActive.Checked = false;
				FetchSelfData();
			}
			gridViewStaffMaster.EndUpdate();

            txt_SpeedSearch.EnterMoveNextControl = false;
		}

        /// <summary>
        /// Selection constructor that lets the caller turn off the access-group filter
        /// (boolUseAccessGrp) used by FetchData.
        /// </summary>
        public frm_StaffLkpBrw(string SelectionCriteria, int ID, bool boolTempUseAccessGrp)
        {
            InitializeComponent();

            // Set before the first fetch below, because FetchData reads it to decide whether to
            // call GetAccessRightSQL.
            boolUseAccessGrp = boolTempUseAccessGrp;
            intPassID = ID;
            strSelection = SelectionCriteria;

            if (strSelection == "PartnerManager")
            {
                boolAdd = false;
                boolEdit = false;
                boolDelete = false;
            }
            else if (strSelection == "Partner")
            {
                boolAdd = false;
                boolEdit = false;
                boolDelete = false;
            }
            else if (strSelection == "Manager")
            {
                boolAdd = false;
                boolEdit = false;
                boolDelete = false;
            }
            else
            {
                boolAdd = true;
                boolEdit = true;
                boolDelete = true;
            }

            gridViewStaffMaster.BeginUpdate();
            string Val = RelateFunctions.GetFromRegistry("StaffStatus");
            if (Val == "Active")
            {
                chkActive.Checked = true;
                FetchData(Val);
            }
            else
            {
                chkActive.Checked = false;
                FetchData();
            }
            gridViewStaffMaster.EndUpdate();

            txt_SpeedSearch.EnterMoveNextControl = false;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard component cleanup: designer components are disposed only on an explicit
			// Dispose, then the base form finishes.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout. Only Code and Name are visible grid columns; ID and AddrID are bound
		/// but hidden and are read by ReturnValue and SelectRow. Grid layout is saved under the
		/// "GridSettings.xml" file name set on the grid control.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_StaffLkpBrw));
			this.StaffRepos = new DevExpress.XtraEditors.Repository.PersistentRepository();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.pnl_Centre = new System.Windows.Forms.Panel();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lbl_RecCnt = new System.Windows.Forms.ToolStripStatusLabel();
			this.chkActive = new Relate.Controls.RelateCheckEdit();
			this.pnl_SpeedSearch = new System.Windows.Forms.Panel();
			this.pnl_SpeedSearch1 = new System.Windows.Forms.Panel();
			this.txt_SpeedSearch = new Relate.Controls.RelateTextEdit();
			this.relateGroupHeader1 = new Relate.Collection.RelateGroupHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.btn_Cancel = new Relate.Controls.RelateButton();
			this.btn_OK = new Relate.Controls.RelateButton();
			this.pnl_Find = new System.Windows.Forms.Panel();
			this.chk_Anywhere = new Relate.Controls.RelateCheckEdit();
			this.btn_Clear = new Relate.Controls.RelateButton();
			this.btn_Find = new Relate.Controls.RelateButton();
			this.lbl_Find = new System.Windows.Forms.Label();
			this.txt_Find = new Relate.Controls.RelateTextEdit();
			this.rgridctrl_StaffMaster = new Relate.Controls.RelateGridControl();
			this.gridViewStaffMaster = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridcol_Id = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridcol_AddrID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridcol_Code = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridCol_Name = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.pnl_Centre.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkActive.Properties)).BeginInit();
			this.pnl_SpeedSearch.SuspendLayout();
			this.pnl_SpeedSearch1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txt_SpeedSearch.Properties)).BeginInit();
			this.pnl_Find.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chk_Anywhere.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txt_Find.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgridctrl_StaffMaster)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStaffMaster)).BeginInit();
			this.SuspendLayout();
			// 
			// StaffRepos
			// 
			this.StaffRepos.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemTextEdit1});
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AllowFocused = false;
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// pnl_Centre
			// 
			this.pnl_Centre.Controls.Add(this.statusStrip1);
			this.pnl_Centre.Controls.Add(this.chkActive);
			this.pnl_Centre.Controls.Add(this.pnl_SpeedSearch);
			this.pnl_Centre.Controls.Add(this.btn_Cancel);
			this.pnl_Centre.Controls.Add(this.btn_OK);
			this.pnl_Centre.Controls.Add(this.pnl_Find);
			this.pnl_Centre.Controls.Add(this.rgridctrl_StaffMaster);
			this.pnl_Centre.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnl_Centre.Location = new System.Drawing.Point(0, 0);
			this.pnl_Centre.Name = "pnl_Centre";
			this.pnl_Centre.Size = new System.Drawing.Size(440, 416);
			this.pnl_Centre.TabIndex = 1;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.lbl_RecCnt});
			this.statusStrip1.Location = new System.Drawing.Point(0, 394);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(440, 22);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.TabIndex = 46;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// lbl_RecCnt
			// 
			this.lbl_RecCnt.Name = "lbl_RecCnt";
			this.lbl_RecCnt.Size = new System.Drawing.Size(0, 17);
			// 
			// chkActive
			// 
			this.chkActive.Location = new System.Drawing.Point(10, 369);
			this.chkActive.Name = "chkActive";
			this.chkActive.Properties.AllowFocused = false;
			this.chkActive.Properties.Caption = "Show Active Staff only";
			this.chkActive.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.chkActive.Size = new System.Drawing.Size(142, 19);
			this.chkActive.TabIndex = 45;
			this.chkActive.CheckedChanged += new System.EventHandler(this.chkActive_CheckedChanged);
			// 
			// pnl_SpeedSearch
			// 
			this.pnl_SpeedSearch.BackColor = System.Drawing.Color.Black;
			this.pnl_SpeedSearch.Controls.Add(this.pnl_SpeedSearch1);
			this.pnl_SpeedSearch.Location = new System.Drawing.Point(80, 184);
			this.pnl_SpeedSearch.Name = "pnl_SpeedSearch";
			this.pnl_SpeedSearch.Size = new System.Drawing.Size(188, 72);
			this.pnl_SpeedSearch.TabIndex = 44;
			this.pnl_SpeedSearch.Visible = false;
			// 
			// pnl_SpeedSearch1
			// 
			this.pnl_SpeedSearch1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(143)))), ((int)(((byte)(230)))));
			this.pnl_SpeedSearch1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnl_SpeedSearch1.Controls.Add(this.txt_SpeedSearch);
			this.pnl_SpeedSearch1.Controls.Add(this.relateGroupHeader1);
			this.pnl_SpeedSearch1.Controls.Add(this.label1);
			this.pnl_SpeedSearch1.Location = new System.Drawing.Point(4, 4);
			this.pnl_SpeedSearch1.Name = "pnl_SpeedSearch1";
			this.pnl_SpeedSearch1.Size = new System.Drawing.Size(180, 64);
			this.pnl_SpeedSearch1.TabIndex = 39;
			// 
			// txt_SpeedSearch
			// 
			this.txt_SpeedSearch.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txt_SpeedSearch.EditValue = "";
			this.txt_SpeedSearch.EnterMoveNextControl = true;
			this.txt_SpeedSearch.Location = new System.Drawing.Point(7, 32);
			this.txt_SpeedSearch.MaxLength = 30;
			this.txt_SpeedSearch.Name = "txt_SpeedSearch";
			this.txt_SpeedSearch.PasswordChar = '\0';
			this.txt_SpeedSearch.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txt_SpeedSearch.Properties.MaxLength = 30;
			this.txt_SpeedSearch.Size = new System.Drawing.Size(161, 20);
			this.txt_SpeedSearch.TabIndex = 2;
			this.txt_SpeedSearch.TextChanged += new System.EventHandler(this.txt_SpeedSearch_TextChanged);
			this.txt_SpeedSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_SpeedSearch_KeyDown);
			this.txt_SpeedSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txt_SpeedSearch_KeyUp);
			this.txt_SpeedSearch.Leave += new System.EventHandler(this.txt_SpeedSearch_Leave);
			// 
			// relateGroupHeader1
			// 
			this.relateGroupHeader1.Caption = "";
			this.relateGroupHeader1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.relateGroupHeader1.Image = ((System.Drawing.Bitmap)(resources.GetObject("relateGroupHeader1.Image")));
			this.relateGroupHeader1.Location = new System.Drawing.Point(9, 17);
			this.relateGroupHeader1.Name = "relateGroupHeader1";
			this.relateGroupHeader1.ShowCaption = false;
			this.relateGroupHeader1.ShowImage = false;
			this.relateGroupHeader1.Size = new System.Drawing.Size(160, 8);
			this.relateGroupHeader1.TabIndex = 1;
			this.relateGroupHeader1.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(57, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "Fast Search";
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Location = new System.Drawing.Point(366, 370);
			this.btn_Cancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 25;
			this.btn_Cancel.Text = "Cancel";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// btn_OK
			// 
			this.btn_OK.Location = new System.Drawing.Point(283, 370);
			this.btn_OK.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.TabIndex = 24;
			this.btn_OK.Text = "OK";
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// pnl_Find
			// 
			this.pnl_Find.BackColor = System.Drawing.SystemColors.Window;
			this.pnl_Find.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnl_Find.Controls.Add(this.chk_Anywhere);
			this.pnl_Find.Controls.Add(this.btn_Clear);
			this.pnl_Find.Controls.Add(this.btn_Find);
			this.pnl_Find.Controls.Add(this.lbl_Find);
			this.pnl_Find.Controls.Add(this.txt_Find);
			this.pnl_Find.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnl_Find.Location = new System.Drawing.Point(0, 0);
			this.pnl_Find.Name = "pnl_Find";
			this.pnl_Find.Size = new System.Drawing.Size(440, 75);
			this.pnl_Find.TabIndex = 7;
			// 
			// chk_Anywhere
			// 
			this.chk_Anywhere.EditValue = true;
			this.chk_Anywhere.Location = new System.Drawing.Point(61, 42);
			this.chk_Anywhere.Name = "chk_Anywhere";
			this.chk_Anywhere.Properties.AllowFocused = false;
			this.chk_Anywhere.Properties.Caption = "Search Anywhere in Field";
			this.chk_Anywhere.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.chk_Anywhere.Size = new System.Drawing.Size(144, 19);
			this.chk_Anywhere.TabIndex = 5;
			// 
			// btn_Clear
			// 
			this.btn_Clear.Location = new System.Drawing.Point(364, 39);
			this.btn_Clear.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btn_Clear.Name = "btn_Clear";
			this.btn_Clear.Size = new System.Drawing.Size(75, 23);
			this.btn_Clear.TabIndex = 3;
			this.btn_Clear.Text = "Clear";
			this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
			// 
			// btn_Find
			// 
			this.btn_Find.Location = new System.Drawing.Point(364, 10);
			this.btn_Find.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btn_Find.Name = "btn_Find";
			this.btn_Find.Size = new System.Drawing.Size(75, 23);
			this.btn_Find.TabIndex = 2;
			this.btn_Find.Text = "Find";
			this.btn_Find.Click += new System.EventHandler(this.btn_Find_Click);
			// 
			// lbl_Find
			// 
			this.lbl_Find.AutoSize = true;
			this.lbl_Find.Location = new System.Drawing.Point(7, 14);
			this.lbl_Find.Name = "lbl_Find";
			this.lbl_Find.Size = new System.Drawing.Size(27, 13);
			this.lbl_Find.TabIndex = 1;
			this.lbl_Find.Text = "Find";
			// 
			// txt_Find
			// 
			this.txt_Find.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txt_Find.EditValue = "";
			this.txt_Find.EnterMoveNextControl = true;
			this.txt_Find.Location = new System.Drawing.Point(61, 10);
			this.txt_Find.MaxLength = 0;
			this.txt_Find.Name = "txt_Find";
			this.txt_Find.PasswordChar = '\0';
			this.txt_Find.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txt_Find.Size = new System.Drawing.Size(291, 20);
			this.txt_Find.TabIndex = 0;
			this.txt_Find.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Find_KeyDown);
			// 
			// rgridctrl_StaffMaster
			// 
			this.rgridctrl_StaffMaster.AllowDrop = true;
			this.rgridctrl_StaffMaster.ExternalRepository = this.StaffRepos;
			this.rgridctrl_StaffMaster.FileName = "GridSettings.xml";
			this.rgridctrl_StaffMaster.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rgridctrl_StaffMaster.Location = new System.Drawing.Point(10, 84);
			this.rgridctrl_StaffMaster.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.rgridctrl_StaffMaster.MainView = this.gridViewStaffMaster;
			this.rgridctrl_StaffMaster.Name = "rgridctrl_StaffMaster";
			this.rgridctrl_StaffMaster.ShowColumnMenu = true;
			this.rgridctrl_StaffMaster.Size = new System.Drawing.Size(431, 278);
			this.rgridctrl_StaffMaster.TabIndex = 4;
			this.rgridctrl_StaffMaster.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewStaffMaster});
			this.rgridctrl_StaffMaster.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.rgridctrl_StaffMaster_ProcessGridKey);
			this.rgridctrl_StaffMaster.DoubleClick += new System.EventHandler(this.rgridctrl_StaffMaster_DoubleClick_1);
			// 
			// gridViewStaffMaster
			// 
			this.gridViewStaffMaster.Appearance.DetailTip.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.DetailTip.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.Empty.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.Empty.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.FooterPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.FooterPanel.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.GroupButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.GroupButton.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.GroupFooter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.GroupFooter.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.GroupPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.GroupPanel.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.GroupRow.BackColor = System.Drawing.SystemColors.ControlLight;
			this.gridViewStaffMaster.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.GroupRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridViewStaffMaster.Appearance.GroupRow.Options.UseBackColor = true;
			this.gridViewStaffMaster.Appearance.GroupRow.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.GroupRow.Options.UseForeColor = true;
			this.gridViewStaffMaster.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.HeaderPanel.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.HeaderPanel.Options.UseTextOptions = true;
			this.gridViewStaffMaster.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.gridViewStaffMaster.Appearance.Preview.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.Preview.Options.UseFont = true;
			this.gridViewStaffMaster.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewStaffMaster.Appearance.Row.Options.UseFont = true;
			this.gridViewStaffMaster.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.gridcol_Id,
				this.gridcol_AddrID,
				this.gridcol_Code,
				this.gridCol_Name});
			this.gridViewStaffMaster.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridViewStaffMaster.GridControl = this.rgridctrl_StaffMaster;
			this.gridViewStaffMaster.Name = "gridViewStaffMaster";
			this.gridViewStaffMaster.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridViewStaffMaster.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gridViewStaffMaster.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.gridViewStaffMaster.OptionsBehavior.Editable = false;
			this.gridViewStaffMaster.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridViewStaffMaster.OptionsDetail.AllowZoomDetail = false;
			this.gridViewStaffMaster.OptionsDetail.EnableDetailToolTip = true;
			this.gridViewStaffMaster.OptionsDetail.EnableMasterViewMode = false;
			this.gridViewStaffMaster.OptionsMenu.EnableColumnMenu = false;
			this.gridViewStaffMaster.OptionsMenu.EnableFooterMenu = false;
			this.gridViewStaffMaster.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewStaffMaster.OptionsNavigation.AutoMoveRowFocus = false;
			this.gridViewStaffMaster.OptionsNavigation.UseTabKey = false;
			this.gridViewStaffMaster.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewStaffMaster.OptionsView.EnableAppearanceEvenRow = true;
			this.gridViewStaffMaster.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForFocusedCell;
			this.gridViewStaffMaster.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewStaffMaster.OptionsView.ShowGroupPanel = false;
			this.gridViewStaffMaster.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewStaffMaster.OptionsView.ShowIndicator = false;
			this.gridViewStaffMaster.Layout += new System.EventHandler(this.gridViewStaffMaster_Layout);
			// 
			// gridcol_Id
			// 
			this.gridcol_Id.Caption = "GRIDCOL_ID";
			this.gridcol_Id.FieldName = "ID";
			this.gridcol_Id.Name = "gridcol_Id";
			this.gridcol_Id.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridcol_AddrID
			// 
			this.gridcol_AddrID.Caption = "ADDRID";
			this.gridcol_AddrID.FieldName = "AddrID";
			this.gridcol_AddrID.Name = "gridcol_AddrID";
			this.gridcol_AddrID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridcol_Code
			// 
			this.gridcol_Code.Caption = "CODE";
			this.gridcol_Code.FieldName = "Code";
			this.gridcol_Code.Name = "gridcol_Code";
			this.gridcol_Code.OptionsFilter.AllowFilter = false;
			this.gridcol_Code.Visible = true;
			this.gridcol_Code.VisibleIndex = 0;
			this.gridcol_Code.Width = 90;
			// 
			// gridCol_Name
			// 
			this.gridCol_Name.Caption = "NAME";
			this.gridCol_Name.FieldName = "Name";
			this.gridCol_Name.Name = "gridCol_Name";
			this.gridCol_Name.OptionsFilter.AllowFilter = false;
			this.gridCol_Name.Visible = true;
			this.gridCol_Name.VisibleIndex = 1;
			this.gridCol_Name.Width = 224;
			// 
			// frm_StaffLkpBrw
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(440, 416);
			this.Controls.Add(this.pnl_Centre);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(456, 455);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(456, 455);
			this.Name = "frm_StaffLkpBrw";
			this.Text = "frm_StaffLkpBrw";
			this.Closed += new System.EventHandler(this.frm_StaffLkpBrw_Closed);
			this.Load += new System.EventHandler(this.frm_StaffLkpBrw_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frm_StaffLkpBrw_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_StaffLkpBrw_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.pnl_Centre.ResumeLayout(false);
			this.pnl_Centre.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkActive.Properties)).EndInit();
			this.pnl_SpeedSearch.ResumeLayout(false);
			this.pnl_SpeedSearch1.ResumeLayout(false);
			this.pnl_SpeedSearch1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txt_SpeedSearch.Properties)).EndInit();
			this.pnl_Find.ResumeLayout(false);
			this.pnl_Find.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chk_Anywhere.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txt_Find.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgridctrl_StaffMaster)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStaffMaster)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Loads staff without a status filter, except in all-staff mode, where the query itself
		/// requires an 'Active' status. The query shape depends on boolAllStaff, then the
		/// access-right fragment, then strSelection and intPassID. The row count is written to the
		/// status bar.
		/// </summary>
		private void FetchData()
		{
			// Set the Current Cursor to Wait Cursor
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// Clearing rows but keeping the table means Fill adds into the same table and columns,
			// so the grid stays bound to Tables[0].
			if(dtSet.Tables.Count > 0)
			{
				dtSet.Tables[0].Rows.Clear();
			}

			string strAccessRight = "";
			// The connection is closed first so that Fill opens and closes it itself; the finally
			// block closes it again in any case.
			this.Connection = RelateVariables.Conn;

			if(sqlConn.State !=0)
			{
				sqlConn.Close();
			}

			SqlDataAdapter dataCommand = new SqlDataAdapter();

			String sqlText = "";
			// The title is set before the query is chosen. strText keeps it so the Layout handler
			// and Load can restore it after " [Filtered]" was added.
			if(strSelection.Trim() != "")
			{
                if (strSelection == "PartnerManager")
                    this.Text = "Select Partner/Manager";
                else
                    this.Text = "Select " + strSelection;
			}
			else
			{
				this.Text = "Select Staff";
			}
			strText = this.Text;



			// All-staff mode skips access rights and intPassID entirely; it lists only staff whose
			// StaffStatus description is 'Active'.
			if(boolAllStaff)
			{
				sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID ";
				sqlText += "FROM Staff S ";
				sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
				sqlText += "WHERE SS.Description = 'Active' ";
				sqlText += "ORDER BY S.Code, S.Name ";

				dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
			}
			else
			{
				// GetAccessRightSQL returns "None" when the user has no view right on Staff. The
				// method then returns with the grid already emptied and the record label
				// unchanged.
				if(boolUseAccessGrp)
				{
					strAccessRight = GetAccessRightSQL();

					if(strAccessRight == "None")
					{
						return;
					}
				}

				// Every branch ends by appending strAccessRight verbatim after its WHERE
				// conditions and before ORDER BY.
				if(strSelection == "PartnerManager")
				{	
					if(intPassID > 0)
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Where S.StaffType in ('Partner','Manager') ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					}
					else
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Where (S.StaffType in ('Partner','Manager')) ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					}
				}
				else if(strSelection == "Partner")
				{
					// intPassID is a manager ID here: GetPartnerID turns it into that manager's
					// partner, so at most that one partner is listed. If the lookup finds nothing
					// it returns 0, which matches no staff row.
					if(intPassID > 0)
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Where (S.StaffType = @StaffType AND S.ID = @ID) ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
						// GetPartnerID opens and closes sqlConn itself; it runs here, before Fill,
						// while the connection is closed.
						dataCommand.SelectCommand.Parameters["@ID"].Value = GetPartnerID(intPassID);
					}
					else
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Where (S.StaffType = @StaffType) ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
					}
				}
				else if (strSelection == "Manager")
				{
					// For managers intPassID is used directly as the partner ID, so only managers
					// under that partner are listed.
					if(intPassID > 0)
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Where (S.StaffType = @StaffType AND S.PartnerId = @PartnerId) ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@PartnerId", SqlDbType.Int));
						dataCommand.SelectCommand.Parameters["@PartnerId"].Value = intPassID;
					}
					else
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Where (S.StaffType = @StaffType) ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
					}
				}
				else
				{
					// General branch for an empty or unknown selection: every staff row with a
					// positive ID, limited only by access rights.
					sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "WHERE (S.ID >0) ";
					sqlText += strAccessRight;
					sqlText += " ORDER BY S.Code, S.Name";

					dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
				}
			}

			// Only SqlException is caught; the error is shown and the grid keeps whatever rows
			// were there.
			try
			{
				dataCommand.Fill(dtSet);
				rgridctrl_StaffMaster.DataSource = dtSet.Tables[0];
	
				// Status-bar wording: 0 gives "No Record", 1 gives "1 Record", and e.g. 12 gives
				// "12 Records". The same pattern is repeated after each fetch.
				if (dtSet.Tables[0].Rows.Count == 0)
                    lbl_RecCnt.Text = "No Record";
				else if(dtSet.Tables[0].Rows.Count == 1)
                    lbl_RecCnt.Text = "1 Record";
				else
                    lbl_RecCnt.Text = dtSet.Tables[0].Rows.Count.ToString() + " Records";
	
			}
			catch(SqlException sqlError)
			{
				// The cursor is reset before the message box so the wait cursor does not stay up
				// while the error is shown.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				RelateMessage.ShowException("Open Staff Record", sqlError.Message);
			}
			finally
			{
				// The connection is closed and the adapter disposed on success, on error and on
				// any other exception.
				sqlConn.Close();
				dataCommand.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Active-only counterpart of FetchData(). Each non-all-staff branch joins StaffStatus and
		/// matches its description against the status parameter, which callers pass as "Active".
		/// </summary>
		private void FetchData(String status)
		{
			// Set the Current Cursor to Wait Cursor
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			if(dtSet.Tables.Count > 0)
			{
				dtSet.Tables[0].Rows.Clear();
			}

			string strAccessRight = "";
			this.Connection = RelateVariables.Conn;

			if(sqlConn.State !=0)
			{
				sqlConn.Close();
			}

			SqlDataAdapter dataCommand = new SqlDataAdapter();

			String sqlText = "";
			if(strSelection.Trim() != "")
			{
                if (strSelection == "PartnerManager")
                    this.Text = "Select Partner/Manager";
                else
                    this.Text = "Select " + strSelection;
			}
			else
			{
				this.Text = "Select Staff";
			}
			strText = this.Text;

			// In all-staff mode this variant also leaves out the staff member whose code is
			// 'SYSADM'.
			if(boolAllStaff)
			{
				sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID ";
				sqlText += "FROM Staff S ";
				sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
                // The status here is a literal in the SQL, not the status parameter.
                sqlText += "WHERE SS.Description = 'Active' and S.Code != 'SYSADM' ";
				sqlText += "ORDER BY S.Code, S.Name ";
				dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
			}
			else
			{
				// Same access-right gate as FetchData(): a "None" result returns before any query
				// runs.
				if(boolUseAccessGrp)
				{
					strAccessRight = GetAccessRightSQL();

					if(strAccessRight == "None")
					{
						return;
					}
				}

				// Left Join plus a WHERE on SS.Description drops staff without a status row,
				// because their description is NULL.
				if(strSelection == "PartnerManager")
				{
					if(intPassID > 0)
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
						sqlText += "Where SS.Description = @Status ";
						sqlText += "and S.StaffType in ('Partner','Manager') ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@Status"].Value = status;
					}
					else
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
						sqlText += "Where (SS.Description = @Status ";
						sqlText += "and S.StaffType in ('Partner','Manager')) ";
						sqlText += strAccessRight;
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@Status"].Value = status;
					}
				}
				else if(strSelection == "Partner")
				{
					if(intPassID > 0)
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
						sqlText += "Where (SS.Description = @Status ";
						sqlText += "and S.StaffType = @StaffType AND S.ID = @ID) ";
						sqlText += strAccessRight;						
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@Status"].Value = status;
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
						dataCommand.SelectCommand.Parameters["@ID"].Value = GetPartnerID(intPassID);
					}
					else
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
						sqlText += "Where (SS.Description = @Status ";
						sqlText += "and S.StaffType = @StaffType) ";
						sqlText += strAccessRight;						
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@Status"].Value = status;
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
					}
				}
				else if (strSelection == "Manager")
				{
					if(intPassID > 0)
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
						sqlText += "Where (SS.Description = @Status ";
						sqlText += "and S.StaffType = @StaffType AND S.PartnerId = @PartnerId) ";
						sqlText += strAccessRight;						
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@Status"].Value = status;
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@PartnerId", SqlDbType.Int));
						dataCommand.SelectCommand.Parameters["@PartnerId"].Value = intPassID;
					}
					else
					{
						sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
						sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
						sqlText += "Where (SS.Description = @Status ";
						sqlText += "and S.StaffType = @StaffType) ";
						sqlText += strAccessRight;						
						sqlText += " ORDER BY S.Code, S.Name";

						dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@Status"].Value = status;
						dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
						dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
					}
				}
				else			
				{
					sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					sqlText += "WHERE (SS.Description = @Status and S.ID >0) ";
					sqlText += strAccessRight;
					sqlText +=" ORDER BY S.Code, S.Name";

					dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
					dataCommand.SelectCommand.Parameters["@Status"].Value = status;
				}
			}

			try
			{
				// Fill adds into the existing Tables[0], which was emptied at the top, so the grid
				// shows only this result.
				dataCommand.Fill(dtSet);
				rgridctrl_StaffMaster.DataSource = dtSet.Tables[0];

				if (dtSet.Tables[0].Rows.Count == 0)
                    lbl_RecCnt.Text = "No Record";
				else if(dtSet.Tables[0].Rows.Count == 1)
                    lbl_RecCnt.Text = "1 Record";
				else
                    lbl_RecCnt.Text = dtSet.Tables[0].Rows.Count.ToString() + " Records";

			}
			catch(SqlException sqlError)
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				RelateMessage.ShowException("Open Staff Record", sqlError.Message);
			}
			finally
			{
				sqlConn.Close();
				dataCommand.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

        /// <summary>
        /// Workflow list of active staff ordered by ID. Users with the "Show All Staff" right see
        /// every active staff member; everyone else sees themselves plus anyone linked to them
        /// through the column that matches their own staff type.
        /// </summary>
        private void FetchWorkflowStaffData()
        {
            // Set the Current Cursor to Wait Cursor
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            if (dtSet.Tables.Count > 0)
            {
                dtSet.Tables[0].Rows.Clear();
            }

            this.Connection = RelateVariables.Conn;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            SqlDataAdapter dataCommand = new SqlDataAdapter();

            String sqlText = "";
            String strStaffId = "";

            String sqlRestrict = "";

            // This mode has no access-right SQL fragment; the "Show All Staff" workflow right
            // alone decides between the full list and the user-linked list.
            if (RelateFunctions.GetAccessRight("Data Selection", "Workflow", "Show All Staff"))
            {
                sqlRestrict = " where StatusID in (Select ID from StaffStatus where Description='Active') order by ID ";
            }
            else
            {
                // Picks the Staff column that links rows to the user: Partner uses PartnerID,
                // Manager uses ManagerID, and any other type uses LeadStaffID.
                if (RelateVariables.LogonUser.StaffType == "Partner")
                    strStaffId = "PartnerID";
                else if (RelateVariables.LogonUser.StaffType == "Manager")
                    strStaffId = "ManagerID";
                else
                    strStaffId = "LeadStaffID";

                // Example: a Manager with StaffID 42 gets "... and (ManagerID = 42 OR ID = 42)
                // order by ID". The IDs are ints, so they are concatenated straight into the text.
                if (RelateVariables.LogonUser.StaffType != "Other")
                {
                    sqlRestrict = " where StatusID in (Select ID from StaffStatus where Description = 'Active') and ("
                                + strStaffId + " = " + RelateVariables.LogonUser.StaffID.ToString() + " OR ID = " + RelateVariables.LogonUser.StaffID.ToString()
                                + ") order by ID ";
                }
                else
                {
                    // Staff type "Other" sees only their own row.
                    sqlRestrict = " where StatusID in (Select ID from StaffStatus where Description='Active') and ID = "
                                + RelateVariables.LogonUser.StaffID.ToString() + " order by ID ";
                }
            }

            String sqlSelect = "";
            // The WHERE and ORDER BY clauses come entirely from sqlRestrict, so the SELECT ends
            // with a space before it.
            sqlSelect = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S " + sqlRestrict;

            dataCommand.SelectCommand = new SqlCommand(sqlSelect, sqlConn);

            try
            {
                dataCommand.Fill(dtSet);
                rgridctrl_StaffMaster.DataSource = dtSet.Tables[0];

                if (dtSet.Tables[0].Rows.Count == 0)
                    lbl_RecCnt.Text = "No Record";
                else if (dtSet.Tables[0].Rows.Count == 1)
                    lbl_RecCnt.Text = "1 Record";
                else
                    lbl_RecCnt.Text = dtSet.Tables[0].Rows.Count.ToString() + " Records";

            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                RelateMessage.ShowException("Open Staff Record", sqlError.Message);
            }
            finally
            {
                sqlConn.Close();
                dataCommand.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Like FetchData() but always filters by access rights and always excludes intSelfID. Used
        /// only when boolPartnerManagerStatus is set, so a record cannot be offered as its own
        /// partner or manager.
        /// </summary>
        private void FetchSelfData()
        {
            // Set the Current Cursor to Wait Cursor
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            if (dtSet.Tables.Count > 0)
            {
                dtSet.Tables[0].Rows.Clear();
                // Refreshes the grid's editor right after the rows are cleared.
                gridViewStaffMaster.RefreshEditor(true);
            }

            string strAccessRight = "";

            // Unlike FetchData, the access check here does not depend on boolUseAccessGrp, and it
            // runs before the connection is even assigned.
            strAccessRight = GetAccessRightSQL();

            if (strAccessRight == "None")
            {
                return;
            }

            this.Connection = RelateVariables.Conn;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            SqlDataAdapter dataCommand = new SqlDataAdapter();

            String sqlText = "";
            if (strSelection.Trim() != "")
            {
                if (strSelection == "PartnerManager")
                    this.Text = "Select Partner/Manager";
                else
                    this.Text = "Select " + strSelection;
            }
            else
            {
                this.Text = "Select Staff";
            }
            strText = this.Text;

            // Every branch adds "S.ID <> @SelfID". With SelfID 0 nothing is excluded, as long as
            // staff IDs are positive.
            if (strSelection == "PartnerManager")
            {
                if (intPassID > 0)
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                    sqlText += "Where S.StaffType in ('Partner','Manager') AND ";
					// Both PartnerManager branches build the same text; intPassID does not change
					// the result for this selection.
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
                else
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                    sqlText += "Where S.StaffType in ('Partner','Manager') AND ";
                    sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
            }
            else if (strSelection == "Partner")
            {
                if (intPassID > 0)
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                    sqlText += "Where S.StaffType = @StaffType AND S.ID = @ID AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@ID"].Value = GetPartnerID(intPassID);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
                else
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                    sqlText += "Where S.StaffType = @StaffType AND ";
                    sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
            }
            else if (strSelection == "Manager")
            {
                if (intPassID > 0)
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                    sqlText += "Where S.StaffType = @StaffType AND S.PartnerId = @PartnerId AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@PartnerId", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@PartnerId"].Value = intPassID;
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
                else
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                    sqlText += "Where S.StaffType = @StaffType AND ";
                    sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
            }
            else
            {
                sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
                // Unknown or empty selection: all staff except SelfID, subject to access rights.
                sqlText += "Where S.ID <> @SelfID ";
                sqlText += strAccessRight;
                sqlText += " ORDER BY S.Code, S.Name";

                dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
            }

            try
            {
                dataCommand.Fill(dtSet);
                rgridctrl_StaffMaster.DataSource = dtSet.Tables[0];

                if (dtSet.Tables[0].Rows.Count == 0)
                    lbl_RecCnt.Text = "No Record";
                else if (dtSet.Tables[0].Rows.Count == 1)
                    lbl_RecCnt.Text = "1 Record";
                else
                    lbl_RecCnt.Text = dtSet.Tables[0].Rows.Count.ToString() + " Records";
            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                RelateMessage.ShowException("Open Staff Record", sqlError.Message);
            }
            finally
            {
                sqlConn.Close();
                dataCommand.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Active-only counterpart of FetchSelfData(). Each branch joins StaffStatus and requires
        /// the literal description 'Active'.
        /// </summary>
        private void FetchSelfData(String status)
        {
            // Set the Current Cursor to Wait Cursor
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            if (dtSet.Tables.Count > 0)
            {
                dtSet.Tables[0].Rows.Clear();
                gridViewStaffMaster.RefreshEditor(true);
            }

            string strAccessRight = "";

            // A "None" access result returns early, leaving the cleared grid empty.
            strAccessRight = GetAccessRightSQL();

            if (strAccessRight == "None")
            {
                return;
            }

            this.Connection = RelateVariables.Conn;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            SqlDataAdapter dataCommand = new SqlDataAdapter();

            String sqlText = "";
            if (strSelection.Trim() != "")
            {
                if (strSelection == "PartnerManager")
                    this.Text = "Select Partner/Manager";
                else
                    this.Text = "Select " + strSelection;
            }
            else
            {
                this.Text = "Select Staff";
            }
            strText = this.Text;

            if (strSelection == "PartnerManager")
            {
                if (intPassID > 0)
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					// Left Join combined with this WHERE condition drops staff whose status row is
					// missing.
					sqlText += "WHERE SS.Description = 'Active' ";
					sqlText += "And S.StaffType in ('Partner','Manager') AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
                else
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					sqlText += "WHERE SS.Description = 'Active' ";
					sqlText += "AND S.StaffType in ('Partner','Manager') AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
            }
            else if (strSelection == "Partner")
            {
                if (intPassID > 0)
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					sqlText += "WHERE SS.Description = 'Active' ";
					sqlText += "And S.StaffType = @StaffType AND S.ID = @ID AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@ID"].Value = GetPartnerID(intPassID);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
                else
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					sqlText += "WHERE SS.Description = 'Active' ";
					sqlText += "AND S.StaffType = @StaffType AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
            }
            else if (strSelection == "Manager")
            {
                if (intPassID > 0)
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					sqlText += "WHERE SS.Description = 'Active' ";
					sqlText += "AND S.StaffType = @StaffType AND S.PartnerId = @PartnerId AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@PartnerId", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@PartnerId"].Value = intPassID;
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
                else
                {
                    sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
					sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
					sqlText += "Where S.StaffType = @StaffType AND ";
					sqlText += "SS.Description = 'Active' AND ";
					sqlText += "S.ID <> @SelfID ";
                    sqlText += strAccessRight;
                    sqlText += " ORDER BY S.Code, S.Name";

                    dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                    dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
                    dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                    dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
                }
            }
            else
            {
                sqlText = "SELECT S.ID, S.Code, S.Name, S.AddrID1 as AddrID FROM Staff S ";
				sqlText += "Left Join StaffStatus SS on S.StatusID = SS.ID ";
				sqlText += "WHERE SS.Description = 'Active' ";
				sqlText += "AND S.ID <> @SelfID ";
                sqlText += strAccessRight;
                sqlText += " ORDER BY S.Code, S.Name";

                dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
                dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelfID", SqlDbType.Int));
                dataCommand.SelectCommand.Parameters["@SelfID"].Value = intSelfID;
            }

            try
            {
                dataCommand.Fill(dtSet);
                rgridctrl_StaffMaster.DataSource = dtSet.Tables[0];

                if (dtSet.Tables[0].Rows.Count == 0)
                    lbl_RecCnt.Text = "No Record";
                else if (dtSet.Tables[0].Rows.Count == 1)
                    lbl_RecCnt.Text = "1 Record";
                else
                    lbl_RecCnt.Text = dtSet.Tables[0].Rows.Count.ToString() + " Records";

            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                RelateMessage.ShowException("Open Staff Record", sqlError.Message);
            }
            finally
            {
                sqlConn.Close();
                dataCommand.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

		/// <summary>
		/// Turns the user's "Staff" view right into an SQL fragment for the Staff alias S, or the
		/// marker "None" when there is no right. Every caller checks for "None" before appending
		/// the result to its query.
		/// </summary>
		private string GetAccessRightSQL()
		{
			string strAccessRight = "";
			string Code = RelateFunctions.GetViewRight("Staff");

			if(Code == "None")
			{
				strAccessRight = "None";
			}
			else
			{
				// The fragment is built by RelateFunctions from the right code and is appended
				// after the WHERE conditions exactly as returned.
				strAccessRight = RelateFunctions.GetStaffSQLStringWithS(Code);
			}

			return strAccessRight;
		}

		/// <summary>
		/// Returns the PartnerId stored on the Manager row with the given ID. It returns 0 when
		/// there is no such manager, when PartnerId is NULL or not positive, or when the query
		/// fails.
		/// </summary>
		private int GetPartnerID(int ManagerId)
		{
			int intPartnerID = 0;
			SqlDataReader myReader = null;
			this.Connection = RelateVariables.Conn;

			if(sqlConn.State !=0)
			{
				sqlConn.Close();
			}

			string strConn;
			strConn = "SELECT PartnerId FROM Staff ";
			strConn += "WHERE StaffType = @StaffType AND ID = @ID";
				
			SqlCommand objCommand = new SqlCommand(strConn, sqlConn);
			objCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
			objCommand.Parameters["@StaffType"].Value = "Manager";
			objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objCommand.Parameters["@ID"].Value = ManagerId;
		
			try
			{
				// A data reader needs an open connection, unlike the adapter fills, so it is
				// opened explicitly here and closed in finally.
				sqlConn.Open();
				myReader = objCommand.ExecuteReader();
				if(myReader.Read())
				{					
					// The DBNull check comes first because converting DBNull's empty string would
					// throw. The value is parsed through its string form.
					if(myReader["PartnerId"] != DBNull.Value && Convert.ToInt64(myReader["PartnerId"].ToString()) > 0)
					{
						intPartnerID = Convert.ToInt32(myReader["PartnerId"].ToString());
					}
				}
			}
			catch(SqlException sqlError)
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				RelateMessage.ShowException("Open Staff Record", sqlError.Message);
			}
			finally
			{
				if(myReader != null)
					myReader.Close();
				sqlConn.Close();
				objCommand.Dispose();
			}

			// Zero means "no partner"; callers pass it on as an ID that matches no staff row.
			return intPartnerID;
		}

		/// <summary>
		/// Public helper: the name of the partner of the given manager, or "" when either lookup
		/// finds nothing. It runs two queries one after the other on the shared connection.
		/// </summary>
		public string GetPartnerName(int ManagerId)
		{
			// GetPartnerID closes sqlConn in its finally block, so the connection is closed again
			// before the second query opens it.
			int intPartnerID = GetPartnerID(ManagerId);

			string Partner = "";
			SqlDataReader myReader = null;
			this.Connection = RelateVariables.Conn;

			if(sqlConn.State !=0)
			{
				sqlConn.Close();
			}

			string strConn;
			strConn = "SELECT Name FROM Staff ";
			strConn += "WHERE StaffType = @StaffType AND ID = @ID";
				
			SqlCommand objCommand = new SqlCommand(strConn, sqlConn);
			objCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
			objCommand.Parameters["@StaffType"].Value = "Partner";
			objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objCommand.Parameters["@ID"].Value = intPartnerID;
		
			try
			{
				sqlConn.Open();
				myReader = objCommand.ExecuteReader();
				if(myReader.Read())
				{
					// Only the first matching Partner row is read.
					Partner = myReader["Name"].ToString();
				}
			}
			catch(SqlException sqlError)
			{		
				RelateMessage.ShowException("Open Staff Record", sqlError.Message);
			}
			finally
			{
				if(myReader != null)
					myReader.Close();
				sqlConn.Close();
				objCommand.Dispose();
			}

			return Partner; 
		}

		/// <summary>
		/// Public helper returning the manager's partner as "Code    Name", the same four-space
		/// format as StaffCodeAndName, so the result can be fed back into Load's preselection.
		/// </summary>
		public string GetPartnerCodeAndName(int ManagerId)
		{
			int intPartnerID = GetPartnerID(ManagerId);

			string Code = "";
			string Partner = "";
			SqlDataReader myReader = null;
			this.Connection = RelateVariables.Conn;

			if(sqlConn.State !=0)
			{
				sqlConn.Close();
			}

			string strConn;
			strConn = "SELECT Code, Name FROM Staff ";
			strConn += "WHERE StaffType = @StaffType AND ID = @ID";
				
			SqlCommand objCommand = new SqlCommand(strConn, sqlConn);
			objCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
			objCommand.Parameters["@StaffType"].Value = "Partner";
			objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objCommand.Parameters["@ID"].Value = intPartnerID;
		
			try
			{
				sqlConn.Open();
				myReader = objCommand.ExecuteReader();
				if(myReader.Read())
				{
					Code = myReader["Code"].ToString();
					Partner = myReader["Name"].ToString();
				}
			}
			catch(SqlException sqlError)
			{		
				RelateMessage.ShowException("Open Staff Record", sqlError.Message);
			}
			finally
			{
				if(myReader != null)
					myReader.Close();
				sqlConn.Close();
				objCommand.Dispose();
			}

			// When nothing is found both parts are empty and the result is four spaces, which
			// trims to "".
			return Code.Trim() + "    " + Partner.Trim();
		}

		/// <summary>
		/// Copies the focused grid row into the result properties and closes the dialog with OK. It
		/// is called from the OK button, Enter in the grid and a double-click.
		/// </summary>
		private void ReturnValue()
		{
			StaffId = 0;
			StaffCode = "";
			StaffName = "";

			strCodeAndName = "";

			// A negative handle means no data row is focused (e.g. an empty grid). The properties
			// then stay cleared, but OK is still returned.
			if(gridViewStaffMaster.FocusedRowHandle >= 0)
			{
				if(Convert.ToInt64(gridViewStaffMaster.RowCount.ToString()) > 0)
				{
					// Values are read through the hidden ID column and the visible Code/Name
					// columns of the view, so sorting or filtering in the grid does not affect
					// which row is returned.
					StaffId = Convert.ToInt32(gridViewStaffMaster.GetRowCellValue(gridViewStaffMaster.FocusedRowHandle, gridcol_Id).ToString());
					StaffCode = gridViewStaffMaster.GetRowCellValue(gridViewStaffMaster.FocusedRowHandle, gridcol_Code).ToString(); // Code
					StaffName = gridViewStaffMaster.GetRowCellValue(gridViewStaffMaster.FocusedRowHandle, gridCol_Name).ToString(); // Name					
					// StaffCodeAndName is rebuilt from trimmed parts, e.g. "ABC " and "Jane Roe"
					// become "ABC    Jane Roe".
					StaffCodeAndName = StaffCode.Trim() + "    " + StaffName.Trim();
				}
			}
			// Setting DialogResult on a modal form closes it.
			this.DialogResult = DialogResult.OK;
		}

		private void btn_Find_Click(object sender, System.EventArgs e)
		{
			FindRoutine();
		}

		/// <summary>
		/// Re-fetches the current list, then removes rows that do not contain the Find text.
		/// Matching is case-insensitive against every column after the first of the fetched table
		/// (Code, Name, AddrID), either anywhere in the value or only at its start.
		/// </summary>
		private void FindRoutine()
		{
			gridViewStaffMaster.BeginUpdate();

			// Same routing as btn_Clear_Click: the Active checkbox picks the status variant, and
			// the workflow fetch is used only when the box is unchecked.
			if(chkActive.Checked)
			{
				if(boolPartnerManagerStatus) 
					FetchSelfData("Active");
				else
					FetchData("Active");
			}
			else
			{
				if(boolPartnerManagerStatus) 
					FetchSelfData();
				else if(boolWorkflow)
					FetchWorkflowStaffData();
				else
					FetchData();
			}

			// Clear Find
			if(txt_Find.Text.Trim() == "" || dtSet.Tables.Count == 0) 
			{
				// With an empty Find box the fresh fetch is the result. The EndUpdate here
				// balances the BeginUpdate at the top.
				gridViewStaffMaster.EndUpdate();
			}
			else
			{
				DataRowCollection rowCollection = dtSet.Tables[0].Rows;
				Boolean boolValidRec = false;
				string strTemp = "";

				int intUColumns;
				// The upper column index; the loop starts at 1, so column 0 (ID) is never
				// searched.
				intUColumns = dtSet.Tables[0].Columns.Count - 1;

				for(int i = 0; i <= rowCollection.Count-1 ; i++)
				{
					DataRow dr = rowCollection[i];
					boolValidRec = false;

					strTemp = "";
					// Example with "Search Anywhere" checked and Find text "mit": a row with Name
					// "Smith" matches at position 1 and is kept. With the box unchecked, only
					// values starting with "MIT" are kept.
					for(int c = 1; c <= intUColumns; c++)
					{
						strTemp = dr[c].ToString().Trim().ToUpper();

						// The search text is trimmed and upper-cased again for every cell, the
						// same way the cell text is.
						if(chk_Anywhere.Checked)
						{
							if(strTemp.IndexOf(txt_Find.Text.Trim().ToUpper()) >-1)
							{
								boolValidRec = true;
								break;
							}
						}
						else
						{
							if(strTemp.StartsWith(txt_Find.Text.Trim().ToUpper()))
							{
								boolValidRec = true;
								break;
							}
						}
					}
						
					if(!boolValidRec)
					{
						// Delete only marks a freshly filled row as deleted, so row indexes stay
						// stable during the loop; the rows leave the table when AcceptChanges
						// runs.
						dtSet.Tables[0].Rows[i].Delete();
					}
				}
				
				// AcceptChanges removes the marked rows, so the count below reflects only the
				// matches.
				dtSet.Tables[0].AcceptChanges();
				gridViewStaffMaster.EndUpdate();
				// Scrolls back to the first row after the filtered list is shown.
				gridViewStaffMaster.TopRowIndex = 0;


				if (dtSet.Tables[0].Rows.Count == 0)
                    lbl_RecCnt.Text = "No Record";
				else if(dtSet.Tables[0].Rows.Count == 1)
                    lbl_RecCnt.Text = "1 Record";
				else
                    lbl_RecCnt.Text = dtSet.Tables[0].Rows.Count.ToString() + " Records";
			}
		}

		/// <summary>
		/// Confirms the focused row; see ReturnValue.
		/// </summary>
		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			ReturnValue();		
		}

		/// <summary>
		/// Cancel leaves the result properties as they were and closes the dialog.
		/// </summary>
		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;	
		}

		/// <summary>
		/// Restores the saved size and grid layout, syncs the title and record count with any saved
		/// grid filter, then focuses a preset staff row. StaffCodeAndName takes priority over
		/// StaffCode, which takes priority over StaffId.
		/// </summary>
		private void frm_StaffLkpBrw_Load(object sender, System.EventArgs e)
		{
			SaveFrmDimensions sfd = new SaveFrmDimensions();
			sfd.GetParameters(this);

			// The loaded layout may include a column filter, so the title and count below are
			// computed after it is applied.
			rgridctrl_StaffMaster.LoadGridSettings("StaffLookup");
			// " [Filtered]" is appended only once; without a filter the title goes back to the one
			// cached in strText.
			if(gridViewStaffMaster.FilterPanelText != "")
				this.Text = this.Text.IndexOf(" [Filtered]") > -1 ?  this.Text : this.Text + " [Filtered]";
			else
				this.Text = strText;
			
			if (gridViewStaffMaster.RowCount == 0)
				lbl_RecCnt.Text = "No Record";
			else if (gridViewStaffMaster.RowCount == 1)
				lbl_RecCnt.Text = "1 Record";
			else
				lbl_RecCnt.Text = gridViewStaffMaster.RowCount.ToString() + " Records";

			// In all-staff mode the query is already limited to active staff, so the Active
			// checkbox is hidden.
			if(boolAllStaff)
			{
				chkActive.Visible = false;
			}
			else
			{
				chkActive.Visible = true;
			}
		
			// The combined "Code    Name" text is resolved to an ID in the database, and that ID
			// is then looked for among the grid rows.
			if(StaffCodeAndName.Trim() != "")
			{
				int Result = RelateFunctions.GetCodeDescID("Staff", "Code", "Name", StaffCodeAndName);

				if(Result > 0) SelectRow(Result);
			}
			else
			{
				// Code lookup is used only when StaffCodeAndName is blank; a non-positive ID from
				// either lookup means nothing is selected.
				if(StaffCode.Trim() != "")
				{
					int uniqueID = RelateFunctions.GetID("Staff", "Code", StaffCode);
					if (uniqueID > 0)
						SelectRow(uniqueID);
				}
				else
				{
					// StaffId is the last fallback; 0 leaves the grid's default focus.
					if(StaffId > 0) 
					{
						SelectRow(StaffId);			
					}
				}
			}

            // Repeats the constructor setting so Enter still closes the fast-search panel after
            // the form has loaded.
            txt_SpeedSearch.EnterMoveNextControl = false;			
		}

		/// <summary>
		/// Persists the Active checkbox, grid layout and window size so the next opening of the
		/// dialog starts the same way.
		/// </summary>
		private void frm_StaffLkpBrw_Closed(object sender, System.EventArgs e)
		{
			// Stores "Active" or "", the value the constructors compare against when they choose
			// between the two fetch variants.
			if(this.chkActive.Checked)
				RelateFunctions.SaveToRegistry("StaffStatus", "Active");
			else
				RelateFunctions.SaveToRegistry("StaffStatus", "");
			// Saved under the same "StaffLookup" key that Load reads.
			rgridctrl_StaffMaster.SaveGridSettings("StaffLookup");
			SaveFrmDimensions sfd = new SaveFrmDimensions();
			sfd.SaveParameters(this);
		}

		/// <summary>
		/// Empties the Find box and re-fetches with the same routing as FindRoutine, bringing back
		/// every row the current mode allows.
		/// </summary>
		private void btn_Clear_Click(object sender, System.EventArgs e)
		{
			// Setting the text first does not filter anything by itself; the rows come back only
			// through the fetch below.
			txt_Find.Text = "";
			if(chkActive.Checked)
			{
				if(boolPartnerManagerStatus) 
					FetchSelfData("Active");
				else
					FetchData("Active");
			}
			else
			{
				if(boolPartnerManagerStatus) 
					FetchSelfData();
				else if(boolWorkflow)
					FetchWorkflowStaffData();
				else
					FetchData();
			}
		}

		/// <summary>
		/// Keys pressed inside the grid: Enter picks the focused row, Escape cancels.
		/// </summary>
		private void rgridctrl_StaffMaster_ProcessGridKey(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == Keys.Enter)
			{	
				ReturnValue();
			}

			if(e.KeyData == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;	
			}

		}

		/// <summary>
		/// Form-level key handling: Enter and the arrow keys move focus like Tab outside the grid,
		/// and Escape cancels.
		/// </summary>
		private void frm_StaffLkpBrw_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// In the grid, Enter is left for ProcessGridKey, which selects the row.
			if(e.KeyData == Keys.Enter)
			{
				// Controls are recognised by runtime type name, so a subclass with another name
				// would not match these checks.
				if(this.ActiveControl.GetType().Name != "RelateGridControl") 
				{
					this.ProcessTabKey( true ); 
				}
			}

			// Combo boxes, checked lists and the grid keep Up/Down for their own navigation; other
			// controls treat Down as Tab and Up as Shift+Tab.
			if(this.ActiveControl.GetType().Name != "RelateComboBox" 
				&& this.ActiveControl.GetType().Name != "CheckedListBox")
			{
				if(this.ActiveControl.GetType().Name != "RelateGridControl") 
				{
					if(e.KeyData == Keys.Down) this.ProcessTabKey( true );
					if(e.KeyData == Keys.Up) this.ProcessTabKey( false );
				}
			}

			// Escape closes the dialog as Cancel from any control.
			if(e.KeyData == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;	
			}
		}

		/// <summary>
		/// Double-clicking the grid confirms the focused row, just like OK.
		/// </summary>
		private void rgridctrl_StaffMaster_DoubleClick_1(object sender, System.EventArgs e)
		{
			ReturnValue();
		}

		/// <summary>
		/// Enter in the Find box runs the search, the same as the Find button.
		/// </summary>
		private void txt_Find_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == Keys.Enter)
			{
				FindRoutine();
			}
		}

		/// <summary>
		/// Focuses the grid row whose ID column equals the given value and scrolls it to the top.
		/// If no row matches, focus is left unchanged.
		/// </summary>
		private void SelectRow(int intUniqueID)
		{
			int tempID = 0;

			// Linear scan that uses loop indexes 0..RowCount-1 as row handles and stops at the
			// first match.
			for(int i=0;i<gridViewStaffMaster.RowCount;i++)
			{
				DataRow dr = gridViewStaffMaster.GetDataRow(i);
				tempID = Convert.ToInt32(dr["ID"].ToString());
				if (tempID == intUniqueID)
				{
					// Setting FocusedRowHandle is what ReturnValue later reads, so a preselected
					// row is returned if the user just presses OK.
					gridViewStaffMaster.FocusedRowHandle = i; 
					
					// this ensures that the row concerned is at the top of the gridview
					gridViewStaffMaster.TopRowIndex = i;
					break;
				}	
			}
		}

		/// <summary>
		/// Returns true when a query limited by the access-right fragment, the current selection
		/// and (when positive) the given staff ID finds a first row with a positive ID. It returns
		/// false when there is no right, no row or an SQL error.
		/// </summary>
		private bool GetStaffAccessRight(int intTempID)
		{
			// Set the Current Cursor to Wait Cursor
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			string strAccessRight = "";

			// "None" means no view right at all, so the answer is false without a query.
			strAccessRight = GetAccessRightSQL();

			if(strAccessRight == "None")
			{
				return false;
			}

			int intTempStaff;
			intTempStaff = 0;

			// Example: ID 15 adds " and S.ID=15" after the access-right fragment. With 0 or less,
			// any permitted staff row counts.
			if(intTempID > 0) 
				strAccessRight = strAccessRight + " and S.ID=" + intTempID; 

			this.Connection = RelateVariables.Conn;

			if(sqlConn.State !=0)
			{
				sqlConn.Close();
			}

			SqlDataAdapter dataCommand = new SqlDataAdapter();

			String sqlText = "";
			// This also resets this.Text and strText, the same as a full fetch does.
			if(strSelection.Trim() != "")
			{
                if (strSelection == "PartnerManager")
                    this.Text = "Select Partner/Manager";
                else
                    this.Text = "Select " + strSelection;
			}
			else
			{
				this.Text = "Select Staff";
			}
			strText = this.Text;

			// The Partner and Manager branches mirror FetchData(), but select only S.ID.
			if(strSelection == "Partner")
			{
				if(intPassID > 0)
				{
					sqlText = "SELECT S.ID FROM Staff S ";
					sqlText += "Where (S.StaffType = @StaffType AND S.ID = @ID) ";
					sqlText += strAccessRight;						
					sqlText += " ORDER BY S.Code, S.Name";

					dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
					dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					dataCommand.SelectCommand.Parameters["@ID"].Value = GetPartnerID(intPassID);
				}
				else
				{
					sqlText = "SELECT S.ID FROM Staff S ";
					sqlText += "Where (S.StaffType = @StaffType) ";
					sqlText += strAccessRight;						
					sqlText += " ORDER BY S.Code, S.Name";

					dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
					dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Partner";
				}
			}
			else if (strSelection == "Manager")
			{
				if(intPassID > 0)
				{
					sqlText = "SELECT S.ID FROM Staff S ";
					sqlText += "Where (S.StaffType = @StaffType AND S.PartnerId = @PartnerId) ";
					sqlText += strAccessRight;						
					sqlText += " ORDER BY S.Code, S.Name";

					dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
					dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@PartnerId", SqlDbType.Int));
					dataCommand.SelectCommand.Parameters["@PartnerId"].Value = intPassID;
				}
				else
				{
					sqlText = "SELECT S.ID FROM Staff S ";
					sqlText += "Where (S.StaffType = @StaffType) ";
					sqlText += strAccessRight;						
					sqlText += " ORDER BY S.Code, S.Name";

					dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
					dataCommand.SelectCommand.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
					dataCommand.SelectCommand.Parameters["@StaffType"].Value = "Manager";
				}
			}
			else			
			{
				sqlText = "SELECT S.ID FROM Staff S ";
				sqlText += "WHERE (S.ID >0) ";
				sqlText += strAccessRight;
				sqlText +=" ORDER BY S.Code, S.Name";

				dataCommand.SelectCommand = new SqlCommand(sqlText, sqlConn);
			}

			// Results go into a local DataSet, so the grid's dtSet is not touched.
			intTempStaff = 0;
			DataSet dt = new DataSet();
			try
			{
				// Fill runs inside the try block, so an SqlException reaches the catch below,
				// which reports it and returns false; the finally block still closes the
				// connection.
				dataCommand.Fill(dt);

				try
				{
					// An empty result throws when indexing Rows[0]; the empty catch leaves
					// intTempStaff at 0, which gives false.
					intTempStaff = Convert.ToInt32(dt.Tables[0].Rows[0]["ID"].ToString());
				}
				catch
				{

				}
			}
			catch(SqlException sqlError)
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				RelateMessage.ShowException("Get Staff Access Record", sqlError.Message);
				return false;
			}
			finally
			{
				sqlConn.Close();
				dataCommand.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}

			dt.Dispose();

			// A positive first ID counts as access granted.
			if(intTempStaff >0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Any typed character other than Enter, Backspace or Escape opens the fast-search box and
		/// starts it with that character. This relies on the form receiving key presses before its
		/// controls.
		/// </summary>
		private void frm_StaffLkpBrw_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter, Backspace and Escape keep their normal meaning and never open the box.
			if(e.KeyChar != Convert.ToChar(Keys.Enter) && 
					e.KeyChar != Convert.ToChar(Keys.Back) && 
					e.KeyChar != Convert.ToChar(Keys.Escape))
			{
				// Typing inside the Find editor is left alone; the focused control there is a
				// child of txt_Find, so its parent's name is checked.
				if(this.ActiveControl.Parent.Name != "txt_Find") 
				{
					pnl_SpeedSearch.Visible = true;
					// Focus has to move to the fast-search box before its text is set, so the
					// TextChanged search runs against the grid as it is now.
					this.ActiveControl = txt_SpeedSearch;
					txt_SpeedSearch.Focus();
					// Setting the text raises TextChanged, which already runs the first search for
					// this one character.
					txt_SpeedSearch.Text = e.KeyChar.ToString();
					// Puts the caret after the first character so the next key press adds to the
					// text instead of replacing it.
					txt_SpeedSearch.Select(1,1);
					// KeyPreview is switched off so later key presses reach the search box instead
					// of this handler; closing the panel or leaving the box turns it back on.
					this.KeyPreview = false;
				}
			}
		}

		/// <summary>
		/// Incremental search: focuses the first row, in display order, whose visible Code or Name
		/// starts with the fast-search text, ignoring case. Example: "sm" focuses the first row
		/// with Code "SMI01" or Name "Smith". If nothing matches, focus stays where it was.
		/// </summary>
		private void SpeedSearchRoutine()
		{
			int intOldRow;
			intOldRow = gridViewStaffMaster.FocusedRowHandle;

			// In each row Code is tested before Name, and the scan stops at the first hit, so
			// earlier rows win over better matches further down.
			for(int Rows = 0; Rows <= gridViewStaffMaster.RowCount -1; Rows++)
			{
				// A hidden column (VisibleIndex -1) is not searched.
				if(gridcol_Code.VisibleIndex > -1)
				{
					if(gridViewStaffMaster.GetRowCellDisplayText(Rows, gridcol_Code).ToUpper().StartsWith(txt_SpeedSearch.Text.Trim().ToUpper()))				
					{
						gridViewStaffMaster.FocusedRowHandle = Rows;
						break;
					}
				}

				// With an empty search text StartsWith is true for any visible cell, so the first
				// row is focused.
				if(gridCol_Name.VisibleIndex > -1)
				{
					if(gridViewStaffMaster.GetRowCellDisplayText(Rows, gridCol_Name).ToUpper().StartsWith(txt_SpeedSearch.Text.Trim().ToUpper()))				
					{
						gridViewStaffMaster.FocusedRowHandle = Rows;
						break;
					}
				}

			}

			if(gridViewStaffMaster.FocusedRowHandle == intOldRow)
			{
			}
		}

		/// <summary>
		/// Re-searches whenever the text changes, including when the first character is set
		/// programmatically.
		/// </summary>
		private void txt_SpeedSearch_TextChanged(object sender, System.EventArgs e)
		{
			SpeedSearchRoutine();
		}

		/// <summary>
		/// Enter or Escape closes the fast-search panel, turns form key preview back on and returns
		/// focus to the grid with the found row still focused.
		/// </summary>
		private void txt_SpeedSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == Keys.Enter || e.KeyData == Keys.Escape)
			{
				// The same Enter press is not taken as a row choice, because focus moves to the
				// grid only here.
				pnl_SpeedSearch.Visible = false;
				this.KeyPreview = true;
				// Focus goes to the grid so that a second Enter confirms the row through
				// ProcessGridKey.
				this.ActiveControl = rgridctrl_StaffMaster;
			}
		}

		/// <summary>
		/// Searches again on key release as well.
		/// </summary>
		private void txt_SpeedSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			SpeedSearchRoutine();
		}

		/// <summary>
		/// Leaving the search box any other way, e.g. by clicking, also hides the panel and turns
		/// key preview back on.
		/// </summary>
		private void txt_SpeedSearch_Leave(object sender, System.EventArgs e)
		{
			pnl_SpeedSearch.Visible = false;
			// Without this the form would stop catching typed characters, and the fast-search box
			// could not be reopened.
			this.KeyPreview = true;
		}

		/// <summary>
		/// Runs on every grid layout change, for example when a column filter is applied or
		/// cleared, and keeps the title marker and record count in step with the rows the view is
		/// showing.
		/// </summary>
		private void gridViewStaffMaster_Layout(object sender, System.EventArgs e)
		{
			// A non-empty FilterPanelText is taken to mean an active grid filter; the marker is
			// added at most once and is removed by restoring strText.
			if(gridViewStaffMaster.FilterPanelText != "")
				this.Text = this.Text.IndexOf(" [Filtered]") > -1 ?  this.Text : this.Text + " [Filtered]";
			else
				this.Text = strText;

			// The count comes from the view's visible row count, so it reflects the grid filter,
			// whereas the fetch routines count all rows of the table.
			if (gridViewStaffMaster.RowCount == 0)
				lbl_RecCnt.Text = "No Record";
			else if (gridViewStaffMaster.RowCount == 1)
				lbl_RecCnt.Text = "1 Record";
			else
				lbl_RecCnt.Text = gridViewStaffMaster.RowCount.ToString() + " Records";

		}

		/// <summary>
		/// Re-fetches whenever the Active checkbox changes, which includes the constructors setting
		/// Checked. The status variant is used when checked, and the self-excluding fetch whenever
		/// boolPartnerManagerStatus is set.
		/// </summary>
		private void chkActive_CheckedChanged(object sender, System.EventArgs e)
		{
			// There is no workflow branch here; outside the self-excluding mode this always calls
			// FetchData.
			if(chkActive.Checked)
			{
				if(boolPartnerManagerStatus) 
					FetchSelfData("Active");
				else
					FetchData("Active");
			}
			else
			{
				if(boolPartnerManagerStatus) 
					FetchSelfData();
				else
					FetchData();
			}
		}
	}
}
