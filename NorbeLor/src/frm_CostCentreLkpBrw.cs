/*
 * A lookup dialog that loads every CostCentre row into a read-only grid sorted by code and lets
 * the user pick one. The pick is returned through the public ID, Code, Description and
 * CodeAndDescription properties. The constructor fills the grid through ShowGridData. Load then
 * restores the saved grid layout, refreshes the record count and, if the caller set
 * CodeAndDescription or Code beforehand, focuses the matching row. OK, double-click and Enter all
 * go through ReturnValue, which sets DialogResult to OK. A key press reaching the form, other than
 * Enter, Backspace or Escape, opens a fast-search box that focuses the first row whose code or
 * name starts with the typed text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using VelroZo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
//***** project: NorbeLor.exe
//	table: CostCentre 
//	lookup form
namespace NorbeLor
{
	public class frm_CostCentreLkpBrw : NorbeLor.frm_Master
	{
		public int ID
		{
			get
			{
				return intID;
			}
			set
			{
				intID = value;
			}
		}
		public string Code
		{
			get
			{
				return strCode;
			}
			set
			{
				strCode = value;
			}
		}
		public string Description
		{
			get
			{
				return strDescription;
			}
			set
			{
				strDescription = value;
			}
		}
		/// <summary>
		/// Filled by ReturnValue as the trimmed code, four spaces and the trimmed description. If
		/// the caller sets it before Load, it is used to preselect a row and takes priority over
		/// Code.
		/// </summary>
		public string CodeAndDescription
		{
			get
			{
				return strCodeAndDescription;
			}
			set
			{
				strCodeAndDescription = value;
			}
		}
		public System.Data.SqlClient.SqlConnection Connection
		{
			set
			{  
				sqlConn = value ;
			}
		}
		private System.ComponentModel.IContainer components = null;
		private int intID = 0;
		private string strCode = "";
		private string strDescription = "";
		private string strCodeAndDescription = "";
		/// <summary>
		/// Row count of the DataView bound by the last ShowGridData call.
		/// </summary>
		private int intRecCount = 0;
		private bool boolSuspenseCC = true;
		/// <summary>
		/// Constructor
		/// </summary>
		public frm_CostCentreLkpBrw() 
		{
			InitializeComponent();	
			// create a new instance of the CostCentre object
			objCostCentre = new CostCentre();
			objCostCentre.Connection = RelateFunctions.objConnection;
			// check for any records
			// if none, i.e. first time, assume new client then create the default 
			if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") == 0)
			{
				objCostCentre.Code = "000";
				objCostCentre.Description = "Default Cost Centre";
				objCostCentre.UserID = RelateFunctions.intDRIVEStaffID;
			}
			// The parameterless constructor always uses true; the other constructor takes the
			// value from its argument.
			boolSuspenseCC = true;
			// sqlConn must be assigned before ShowGridData, which reads its State.
			sqlConn = RelateFunctions.objConnection;
			ShowGridData();
			// Overrides the designer value of true, so Enter in the search box stays there and is
			// handled by txt_SpeedSearch_KeyDown.
			txt_SpeedSearch.EnterMoveNextControl = false;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public frm_CostCentreLkpBrw(bool SuspenseCostCentre) 
		{
			InitializeComponent();
			// This flag is stored before the grid is filled.
			boolSuspenseCC = SuspenseCostCentre;
			objCostCentre = new CostCentre();
			objCostCentre.Connection = RelateFunctions.objConnection;
			// check for any records
			// if none, i.e. first time, assume new client then create the default cc
			if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") == 0)
			{
				objCostCentre.Code = "000";
				objCostCentre.Description = "Default Cost Centre";
				objCostCentre.UserID = RelateFunctions.intDRIVEStaffID;
			}
			sqlConn = RelateFunctions.objConnection;
			ShowGridData();
			txt_SpeedSearch.EnterMoveNextControl = false;
		}
		/// <summary>
		/// Form control tidy up code
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_CostCentreLkpBrw));
			btn_Cancel = new Relate.Controls.RelateButton();
			btn_Ok = new Relate.Controls.RelateButton();
			grid_CostCentre = new Relate.Controls.RelateGridControl();
			persistentRepository2 = new DevExpress.XtraEditors.Repository.PersistentRepository();
			repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			gridView_CostCentre = new DevExpress.XtraGrid.Views.Grid.GridView();
			gridCol_Code = new DevExpress.XtraGrid.Columns.GridColumn();
			gridCol_Descript = new DevExpress.XtraGrid.Columns.GridColumn();
			gridCol_ID = new DevExpress.XtraGrid.Columns.GridColumn();
			persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository();
			pnl_SpeedSearch = new System.Windows.Forms.Panel();
			pnl_SpeedSearch1 = new System.Windows.Forms.Panel();
			txt_SpeedSearch = new Relate.Controls.RelateTextEdit();
			relateGroupHeader1 = new Relate.Collection.RelateGroupHeader();
			label1 = new System.Windows.Forms.Label();
			statusStrip1 = new System.Windows.Forms.StatusStrip();
			lbl_RecCnt = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(grid_CostCentre)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(gridView_CostCentre)).BeginInit();
			pnl_SpeedSearch.SuspendLayout();
			pnl_SpeedSearch1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(txt_SpeedSearch.Properties)).BeginInit();
			statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(328, 286);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 20;
			this.btn_Cancel.Text = "Cancel";
			// 
			// btn_Ok
			// 
			this.btn_Ok.Location = new System.Drawing.Point(245, 286);
			this.btn_Ok.Name = "btn_Ok";
			this.btn_Ok.Size = new System.Drawing.Size(75, 23);
			this.btn_Ok.TabIndex = 19;
			this.btn_Ok.Text = "OK";
			this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
			// 
			// grid_CostCentre
			// 
			this.grid_CostCentre.AllowDrop = true;
			this.grid_CostCentre.ExternalRepository = this.persistentRepository2;
			this.grid_CostCentre.FileName = "GridSettings.xml";
			this.grid_CostCentre.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grid_CostCentre.Location = new System.Drawing.Point(8, 8);
			this.grid_CostCentre.MainView = this.gridView_CostCentre;
			this.grid_CostCentre.Name = "grid_CostCentre";
			this.grid_CostCentre.ShowColumnMenu = true;
			this.grid_CostCentre.Size = new System.Drawing.Size(395, 268);
			this.grid_CostCentre.TabIndex = 15;
			this.grid_CostCentre.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                                                                                                            this.gridView_CostCentre});
			this.grid_CostCentre.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.grid_CostCentre_ProcessGridKey);
			this.grid_CostCentre.DoubleClick += new System.EventHandler(this.grid_CostCentre_DoubleClick);
			// 
			// persistentRepository2
			// 
			persistentRepository2.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                                                                                                               this.repositoryItemTextEdit1});
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AllowFocused = false;
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// gridView_CostCentre
			// 
			this.gridView_CostCentre.Appearance.DetailTip.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.DetailTip.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.Empty.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.Empty.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.FooterPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.FooterPanel.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.GroupButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.GroupButton.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.GroupFooter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.GroupFooter.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.GroupPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.GroupPanel.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.GroupRow.BackColor = System.Drawing.SystemColors.ControlLight;
			this.gridView_CostCentre.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.GroupRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridView_CostCentre.Appearance.GroupRow.Options.UseBackColor = true;
			this.gridView_CostCentre.Appearance.GroupRow.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.GroupRow.Options.UseForeColor = true;
			this.gridView_CostCentre.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.HeaderPanel.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.HeaderPanel.Options.UseTextOptions = true;
			this.gridView_CostCentre.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.gridView_CostCentre.Appearance.Preview.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.Preview.Options.UseFont = true;
			this.gridView_CostCentre.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridView_CostCentre.Appearance.Row.Options.UseFont = true;
			this.gridView_CostCentre.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                                                                                                        this.gridCol_Code,
                                                                                                        this.gridCol_Descript,
                                                                                                        this.gridCol_ID});
			this.gridView_CostCentre.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView_CostCentre.GridControl = this.grid_CostCentre;
			this.gridView_CostCentre.Name = "gridView_CostCentre";
			this.gridView_CostCentre.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridView_CostCentre.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gridView_CostCentre.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.gridView_CostCentre.OptionsBehavior.Editable = false;
			this.gridView_CostCentre.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridView_CostCentre.OptionsDetail.EnableDetailToolTip = true;
			this.gridView_CostCentre.OptionsMenu.EnableColumnMenu = false;
			this.gridView_CostCentre.OptionsMenu.EnableFooterMenu = false;
			this.gridView_CostCentre.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView_CostCentre.OptionsNavigation.AutoMoveRowFocus = false;
			this.gridView_CostCentre.OptionsNavigation.UseTabKey = false;
			this.gridView_CostCentre.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView_CostCentre.OptionsView.EnableAppearanceEvenRow = true;
			this.gridView_CostCentre.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView_CostCentre.OptionsView.ShowGroupPanel = false;
			this.gridView_CostCentre.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridView_CostCentre.OptionsView.ShowIndicator = false;
			this.gridView_CostCentre.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
                                                                                                                new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridCol_Code, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridView_CostCentre.Layout += new System.EventHandler(this.gridView_CostCentre_Layout);
			// 
			// gridCol_Code
			// 
			this.gridCol_Code.Caption = "CODE";
			this.gridCol_Code.FieldName = "Code";
			this.gridCol_Code.Name = "gridCol_Code";
			this.gridCol_Code.OptionsFilter.AllowFilter = false;
			this.gridCol_Code.Visible = true;
			this.gridCol_Code.VisibleIndex = 0;
			this.gridCol_Code.Width = 85;
			// 
			// gridCol_Descript
			// 
			this.gridCol_Descript.Caption = "NAME";
			this.gridCol_Descript.FieldName = "Description";
			this.gridCol_Descript.Name = "gridCol_Descript";
			this.gridCol_Descript.OptionsFilter.AllowFilter = false;
			this.gridCol_Descript.Visible = true;
			this.gridCol_Descript.VisibleIndex = 1;
			this.gridCol_Descript.Width = 223;
			// 
			// gridCol_ID
			// 
			this.gridCol_ID.FieldName = "ID";
			this.gridCol_ID.Name = "gridCol_ID";
			this.gridCol_ID.OptionsColumn.ShowInCustomizationForm = false;
			this.gridCol_ID.OptionsFilter.AllowFilter = false;
			// 
			// pnl_SpeedSearch
			// 
			this.pnl_SpeedSearch.BackColor = System.Drawing.Color.Black;
			this.pnl_SpeedSearch.Controls.Add(this.pnl_SpeedSearch1);
			this.pnl_SpeedSearch.Location = new System.Drawing.Point(56, 96);
			this.pnl_SpeedSearch.Name = "pnl_SpeedSearch";
			this.pnl_SpeedSearch.Size = new System.Drawing.Size(188, 72);
			this.pnl_SpeedSearch.TabIndex = 46;
			this.pnl_SpeedSearch.Visible = false;
			// 
			// pnl_SpeedSearch1
			// 
			this.pnl_SpeedSearch1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(38)), ((System.Byte)(143)), ((System.Byte)(230)));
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
			this.relateGroupHeader1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(57, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "Fast Search";
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                        this.lbl_RecCnt});
			this.statusStrip1.Location = new System.Drawing.Point(0, 322);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(410, 22);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.TabIndex = 47;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// lbl_RecCnt
			// 
			this.lbl_RecCnt.Name = "lbl_RecCnt";
			this.lbl_RecCnt.Size = new System.Drawing.Size(0, 17);
			// 
			// frm_CostCentreLkpBrw
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(410, 344);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.pnl_SpeedSearch);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Ok);
			this.Controls.Add(this.grid_CostCentre);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_CostCentreLkpBrw";
			this.Text = "Cost Centres";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frm_CostCentreLkpBrw_Closing);
			this.Load += new System.EventHandler(this.frm_CostCentreLkpBrw_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_CostCentreLkpBrw_KeyPress);
			((System.ComponentModel.ISupportInitialize)(grid_CostCentre)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(gridView_CostCentre)).EndInit();
			pnl_SpeedSearch.ResumeLayout(false);
			pnl_SpeedSearch1.ResumeLayout(false);
			pnl_SpeedSearch1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(txt_SpeedSearch.Properties)).EndInit();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private Relate.Controls.RelateButton btn_Cancel;
		private Relate.Controls.RelateButton btn_Ok;
		private DevExpress.XtraGrid.Columns.GridColumn gridCol_Code;
		private DevExpress.XtraGrid.Columns.GridColumn gridCol_Descript;
		private DevExpress.XtraGrid.Columns.GridColumn gridCol_ID;
		private Relate.Controls.RelateGridControl grid_CostCentre;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_CostCentre;
		private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
		private System.Data.SqlClient.SqlConnection sqlConn;
		private int intRownum;
		private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private VelroZo.CostCentre objCostCentre;
		private System.Windows.Forms.Panel pnl_SpeedSearch;
		private System.Windows.Forms.Panel pnl_SpeedSearch1;
		private Relate.Controls.RelateTextEdit txt_SpeedSearch;
		private Relate.Collection.RelateGroupHeader relateGroupHeader1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lbl_RecCnt;

		/// <summary>
		/// Runs on every grid layout change. It appends " [Filtered]" to the title once while the
		/// filter panel shows text, otherwise resets the title. It also recounts the rows the view
		/// shows; for example, 3 rows give "3 Records".
		/// </summary>
		private void gridView_CostCentre_Layout(object sender, System.EventArgs e)
		{
			// count the number of entries in the grid and update the label
			if (gridView_CostCentre.FilterPanelText != "")
				// add filtered to title bar
				this.Text = (this.Text.IndexOf(" [Filtered]") > -1) ? this.Text : this.Text + " [Filtered]";
			else
				// remove filtered to title bar
				this.Text = "Cost Centres";

			// profile the record set and update label
			int intRecCnt = gridView_CostCentre.RowCount;
			if (intRecCnt == 0)
				lbl_RecCnt.Text = "No Record";
			else if (intRecCnt == 1)
				lbl_RecCnt.Text = "1 Record";
			else
				lbl_RecCnt.Text = intRecCnt.ToString() + " Records";
		}
		/// <summary>
		/// Fills the grid with every CostCentre row sorted by code, binds it through a DataView and
		/// writes the row count to the status label.
		/// </summary>
		private void ShowGridData()
		{
			// save the current cursor and show the wait cursor
			Cursor cCsr = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// get the data for the grid
            DataSet myDataSet = new DataSet();
			// close connection if not already closed
			if(sqlConn.State != ConnectionState.Closed)
			{
				sqlConn.Close();
			}
			string strSQL;
			strSQL = "SELECT * FROM CostCentre ";
			strSQL += "Order By Code";
			SqlCommand sqlComm = new SqlCommand();
			sqlComm.CommandText = strSQL;
			sqlComm.Connection = sqlConn;
			SqlDataAdapter sqlDataAdap = new SqlDataAdapter(strSQL, sqlComm.Connection);
			sqlDataAdap.Fill(myDataSet,"CostCentre");
			DataViewManager dataViewMgr = new DataViewManager(myDataSet);
			DataView dv;
			dv = dataViewMgr.CreateDataView(myDataSet.Tables["CostCentre"]);
			grid_CostCentre.DataSource = dv;
			// update the label displaying number of records
			intRecCount = dv.Count;
			if (intRecCount == 0)
				lbl_RecCnt.Text = "No Record";
			else if (intRecCount == 1)
				lbl_RecCnt.Text = "1 Record";
			else
				lbl_RecCnt.Text = intRecCount.ToString() + " Records";
			Cursor.Current = cCsr;
		}
		private void btn_Ok_Click(object sender, System.EventArgs e)
		{
			ReturnValue();
		}

		/// <summary>
		/// Clears ID, Code and Description first, so a call with no focused data row returns 0 and
		/// empty strings. Setting DialogResult to OK closes the modal dialog, whether or not a row
		/// was picked.
		/// </summary>
		private void ReturnValue()
		{
			ID = 0 ;
			Code = "";
			Description = "";
			// check the row has been selected
			if (gridView_CostCentre.FocusedRowHandle >= 0)
			{
				// An empty ID cell is returned as 0 instead of being passed to Convert.ToInt32.
				if (gridView_CostCentre.GetRowCellValue(gridView_CostCentre.FocusedRowHandle, gridCol_ID).ToString() != "")
					ID = Convert.ToInt32(gridView_CostCentre.GetRowCellValue(gridView_CostCentre.FocusedRowHandle, gridCol_ID).ToString());
				else
					ID = 0;
				if (Convert.ToInt32(gridView_CostCentre.RowCount.ToString()) > 0)
				{
					Code = gridView_CostCentre.GetRowCellValue(gridView_CostCentre.FocusedRowHandle, gridCol_Code).ToString();
					Description = gridView_CostCentre.GetRowCellValue(gridView_CostCentre.FocusedRowHandle, gridCol_Descript).ToString();
					CodeAndDescription = Code.Trim() + "    " + Description.Trim();
				}
			}
			// retain the focussed row's primary key value for return to fillform
			this.DialogResult = DialogResult.OK ;
		}
		private void grid_CostCentre_DoubleClick(object sender, System.EventArgs e)
		{
			ReturnValue();
		}

		/// <summary>
		/// Enter picks the focused row. Escape closes the form without ReturnValue, so the caller
		/// sees a non-OK result and the cleared properties are not set.
		/// </summary>
		private void grid_CostCentre_ProcessGridKey(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				ReturnValue();
			}
			if (e.KeyData == Keys.Escape)
			{
				Close();
			}
		}	
		/// <summary>
		/// Scans the view rows in display order and compares each row's ID column with intUniqueID.
		/// The first match is focused and scrolled to the top. If nothing matches, focus is left
		/// unchanged.
		/// </summary>
		private void SelectRow(int intUniqueID)
		{
			// code to select the row after locating it via its uniqueID
			int intPKValue = 0;
			for(int i = 0 ; i < gridView_CostCentre.RowCount; i++)
			{
				DataRow dRow;
				dRow = gridView_CostCentre.GetDataRow(i);
				intPKValue = Convert.ToInt32(dRow["ID"].ToString());
				if(intPKValue == intUniqueID)
				{
					gridView_CostCentre.FocusedRowHandle = i ;
					gridView_CostCentre.TopRowIndex = i;
					break;
				}
			}
		}

		private void frm_CostCentreLkpBrw_Load(object sender, System.EventArgs e)
		{
			// Restores the saved layout under the same key that Closing saves to. A restored
			// filter can change the row count, which is why the title and label are computed after
			// this call.
			grid_CostCentre.LoadGridSettings("CostCentreLookup");

			// count the number of entries in the grid and update the label
			if (gridView_CostCentre.FilterPanelText != "")
				// add filtered to title bar
				this.Text = (this.Text.IndexOf(" [Filtered]") > -1) ? this.Text : this.Text + " [Filtered]";
			else
				// remove filtered to title bar
				this.Text = "Cost Centres";
			// profile the record set and update label
			int intDocCnt = gridView_CostCentre.RowCount;
			if (intDocCnt == 0)
				lbl_RecCnt.Text = "No Record";
			else if (intDocCnt == 1)
				lbl_RecCnt.Text = "1 Record";
			else
				lbl_RecCnt.Text = intDocCnt.ToString() + " Records";

			// A row is looked up by CodeAndDescription first and by Code only when
			// CodeAndDescription is blank. An ID of zero or less counts as not found and leaves
			// focus where it is.
			if (CodeAndDescription.Trim() != "")
			{
				int iID = RelateFunctions.GetCodeDescID("CostCentre", CodeAndDescription);
				if (iID > 0)
					SelectRow(iID);
			}
			else if (Code.Trim() != "")
			{
				// try search by code
				int intUniqueID = RelateFunctions.GetID("CostCentre", "Code", Code);
				if (intUniqueID > 0)
					// preselect the rows based on users selection
					SelectRow(intUniqueID);
			}
			txt_SpeedSearch.EnterMoveNextControl = false;
		}
		private void frm_CostCentreLkpBrw_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			grid_CostCentre.SaveGridSettings("CostCentreLookup");
		}
		/// <summary>
		/// Shows the search panel and seeds the box with the typed character, placing the caret
		/// after it. It then turns KeyPreview off so the following keys go only to the box. Typing
		/// "4" opens the panel with "4", and TextChanged jumps to the first row starting with "4".
		/// </summary>
		private void frm_CostCentreLkpBrw_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// insert the character into the search box and kill the keypress
			if (e.KeyChar != '\r' && e.KeyChar != '\b' && e.KeyChar != '\x001b')
			{
				pnl_SpeedSearch.Visible = true;
				this.ActiveControl = txt_SpeedSearch;
				txt_SpeedSearch.Focus();
				txt_SpeedSearch.Text = e.KeyChar.ToString();
				txt_SpeedSearch.Select(1,1);
				this.KeyPreview = false;
			}
		}
		/// <summary>
		/// For each row in display order, the code is tested before the description, and only
		/// columns that are visible are tested. The test is a case-insensitive prefix match on the
		/// trimmed text, and the first hit stops the scan. With rows "100 Admin" and "200 Sales",
		/// typing "S" misses row 0 and matches the name on row 1. Blank text matches row 0.
		/// </summary>
		private void SpeedSearchRoutine()
		{
			// speed search the code first then the description
			for (int i = 0; i <= gridView_CostCentre.RowCount - 1; i++)
			{
				if (gridCol_Code.VisibleIndex > -1)
				{
					if (gridView_CostCentre.GetRowCellDisplayText(i, gridCol_Code).ToUpper().StartsWith(txt_SpeedSearch.Text.Trim().ToUpper()) )
					{
						gridView_CostCentre.FocusedRowHandle = i;
						break;
					}
				}
				if (gridCol_Descript.VisibleIndex > -1)
				{
					if 	(gridView_CostCentre.GetRowCellDisplayText(i, gridCol_Descript).ToUpper().StartsWith(txt_SpeedSearch.Text.Trim().ToUpper()) )
					{
						gridView_CostCentre.FocusedRowHandle = i;
						break;
					}
				}
			}
		}

		private void txt_SpeedSearch_TextChanged(object sender, System.EventArgs e)
		{
			SpeedSearchRoutine();
		}

		/// <summary>
		/// Enter or Escape hides the panel, restores KeyPreview and returns focus to the grid,
		/// keeping the row the search found.
		/// </summary>
		private void txt_SpeedSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return || e.KeyData == Keys.Escape)
			{
				pnl_SpeedSearch.Visible = false;
				this.KeyPreview = true;
				this.ActiveControl = grid_CostCentre;
			}
		}

		private void txt_SpeedSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			SpeedSearchRoutine();
		}

		/// <summary>
		/// Leaving the box also hides the panel and restores KeyPreview, so the next key typed on
		/// the form reopens the panel.
		/// </summary>
		private void txt_SpeedSearch_Leave(object sender, System.EventArgs e)
		{
			this.pnl_SpeedSearch.Visible = false;
			this.KeyPreview = true;
		}
	}
}
