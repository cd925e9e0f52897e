namespace NorbeLor
{
    public partial class frm_Index
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required to support the Form Designer.
        /// Do not make any changes to the code within the method.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_Index));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barEditItem2 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.btn_SaveClose = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ils_doc = new DevExpress.Utils.ImageCollection();
            this.pnl_Index = new System.Windows.Forms.Panel();
            this.lvw_Attachments = new System.Windows.Forms.ListView();
            this.ils_attachment = new System.Windows.Forms.ImageList();
            this.pix_Index = new PegasusImaging.WinForms.ImagXpress8.ImageXView();
            this.tbn_AddlInfo = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_PrevPage = new DevExpress.XtraBars.BarButtonItem();
            this.bar4 = new DevExpress.XtraBars.Bar();
            this.bei_Brightness = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.bei_Contrast = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.bbtn_NextPage = new DevExpress.XtraBars.BarButtonItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnl_Folder = new System.Windows.Forms.Panel();
            this.pnl_FolderFooter = new System.Windows.Forms.Panel();
            this.lbl_FolderFooter = new System.Windows.Forms.Label();
            this.pnl_TreeView = new System.Windows.Forms.Panel();
            this.tvw_Generic = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.pnl_ShowFolders = new System.Windows.Forms.Panel();
            this.chk_ExpandAllFolders = new Relate.Controls.RelateCheckEdit();
            this.chk_ShowAllFolders = new Relate.Controls.RelateCheckEdit();
            this.pnl_Dialog = new System.Windows.Forms.Panel();
            this.pnl_Hide = new System.Windows.Forms.Panel();
            this.lbl_Interests = new Relate.Controls.RelateLabel();
            this.lbl_Campaign = new Relate.Controls.RelateLabel();
            this.lbl_Weighting = new System.Windows.Forms.Label();
            this.lbl_Stage = new System.Windows.Forms.Label();
            this.cbx_Interests = new Relate.Controls.RelateCheckList();
            this.cmb_Weighting = new Relate.Controls.RelateComboBox();
            this.cmb_Stage = new Relate.Controls.RelateComboBox();
            this.cmb_Campaign = new Relate.Controls.RelateComboBox();
            this.hd_2 = new Relate.Collection.RelateGroupHeader();
            this.pnl_body = new System.Windows.Forms.Panel();
            this.rdg_Indexon = new DevExpress.XtraEditors.RadioGroup();
            this.lbl_Published = new System.Windows.Forms.Label();
            this.cmb_AssnToStaff = new Relate.Controls.RelateLookUpCombo();
            this.lbl_AssnToStaff = new Relate.Controls.RelateLabel();
            this.cmb_ContactProspect = new Relate.Controls.RelateLookUpCombo();
            this.lbl_ContactProspect = new Relate.Controls.RelateLabel();
            this.chk_Published = new Relate.Controls.RelateCheckEdit();
            this.lbl_Year = new System.Windows.Forms.Label();
            this.cmb_Year = new Relate.Controls.RelateComboBox();
            this.cmb_Client = new Relate.Controls.RelateLookUpCombo();
            this.cmb_Supplier = new Relate.Controls.RelateLookUpCombo();
            this.lbl_Supplier = new Relate.Controls.RelateLabel();
            this.cmb_Contact = new Relate.Controls.RelateComboBox();
            this.lbl_Contact = new Relate.Controls.RelateLabel();
            this.hd_1 = new Relate.Collection.RelateGroupHeader();
            this.cmb_EndDate = new Relate.Controls.RelateDateEdit();
            this.lbl_TimeComplete = new System.Windows.Forms.Label();
            this.cmb_EndTime = new Relate.Controls.RelateComboBox();
            this.lbl_CommStatus = new Relate.Controls.RelateLabel();
            this.cmb_CommStatus = new Relate.Controls.RelateComboBox();
            this.lbl_CallType = new Relate.Controls.RelateLabel();
            this.cmb_CallType = new Relate.Controls.RelateComboBox();
            this.cmb_Priority = new Relate.Controls.RelateComboBox();
            this.lbl_Priority = new System.Windows.Forms.Label();
            this.cmb_TimeIn = new Relate.Controls.RelateComboBox();
            this.btn_ClientInfo = new Relate.Controls.RelateButton();
            this.cmb_DateIn = new Relate.Controls.RelateDateEdit();
            this.lbl_TimeIn = new System.Windows.Forms.Label();
            this.lbl_Client = new Relate.Controls.RelateLabel();
            this.lbl_Staff = new Relate.Controls.RelateLabel();
            this.txt_Desc = new Relate.Controls.RelateTextEdit();
            this.lbl_Job = new Relate.Controls.RelateLabel();
            this.cmb_Job = new Relate.Controls.RelateLookUpCombo();
            this.lbl_Desc = new System.Windows.Forms.Label();
            this.cmb_Staff = new Relate.Controls.RelateLookUpCombo();
            this.btn_ShowHide = new DevExpress.XtraEditors.SimpleButton();
            this.bbtn_FlipHorizontal = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_Next = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_RotateRight = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_Previous = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_ZoomIn = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_Save = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_ZoomOut = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_RotateLeft = new DevExpress.XtraBars.BarButtonItem();
            this.bbtn_Fit = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.bei_RotAngle = new DevExpress.XtraBars.BarEditItem();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ils_doc)).BeginInit();
            this.pnl_Index.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnl_Folder.SuspendLayout();
            this.pnl_FolderFooter.SuspendLayout();
            this.pnl_TreeView.SuspendLayout();
            this.pnl_ShowFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chk_ExpandAllFolders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_ShowAllFolders.Properties)).BeginInit();
            this.pnl_Dialog.SuspendLayout();
            this.pnl_Hide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_Interests)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Weighting.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Stage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Campaign.Properties)).BeginInit();
            this.pnl_body.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdg_Indexon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AssnToStaff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_ContactProspect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Published.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Year.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Client.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Supplier.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Contact.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_CommStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_CallType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Priority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_TimeIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_DateIn.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_DateIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Desc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Job.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Staff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AutoSaveInRegistry = true;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.ils_doc;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btn_SaveClose,
            this.barEditItem1,
            this.barEditItem2});
            this.barManager1.MaxItemId = 6;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit4,
            this.repositoryItemSpinEdit5});
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem1),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem2, "", false, true, true, 50)});
            this.bar1.Text = "Tools";
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "Brightness";
            this.barEditItem1.Edit = this.repositoryItemSpinEdit4;
            this.barEditItem1.Id = 4;
            this.barEditItem1.Name = "barEditItem1";
            this.barEditItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemSpinEdit4
            // 
            this.repositoryItemSpinEdit4.AutoHeight = false;
            this.repositoryItemSpinEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit4.Name = "repositoryItemSpinEdit4";
            // 
            // barEditItem2
            // 
            this.barEditItem2.Caption = "Contrast";
            this.barEditItem2.Edit = this.repositoryItemSpinEdit5;
            this.barEditItem2.Id = 5;
            this.barEditItem2.Name = "barEditItem2";
            this.barEditItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemSpinEdit5
            // 
            this.repositoryItemSpinEdit5.AutoHeight = false;
            this.repositoryItemSpinEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit5.Name = "repositoryItemSpinEdit5";
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_SaveClose)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // btn_SaveClose
            // 
            this.btn_SaveClose.Caption = "&Save && Close";
            this.btn_SaveClose.Id = 3;
            this.btn_SaveClose.ImageIndex = 0;
            this.btn_SaveClose.Name = "btn_SaveClose";
            this.btn_SaveClose.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btn_SaveClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_SaveClose_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(931, 76);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 479);
            this.barDockControlBottom.Size = new System.Drawing.Size(931, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 76);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 403);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(931, 76);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 403);
            // 
            // ils_doc
            // 
            this.ils_doc.ImageSize = new System.Drawing.Size(32, 32);
            this.ils_doc.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ils_doc.ImageStream")));
            this.ils_doc.Images.SetKeyName(0, "Save-close.png");
            // 
            // pnl_Index
            // 
            this.pnl_Index.BackColor = System.Drawing.Color.Silver;
            this.pnl_Index.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnl_Index.Controls.Add(this.lvw_Attachments);
            this.pnl_Index.Controls.Add(this.pix_Index);
            this.pnl_Index.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Index.Location = new System.Drawing.Point(0, 313);
            this.pnl_Index.Name = "pnl_Index";
            this.pnl_Index.Size = new System.Drawing.Size(779, 90);
            this.pnl_Index.TabIndex = 5;
            // 
            // lvw_Attachments
            // 
            this.lvw_Attachments.BackColor = System.Drawing.SystemColors.Window;
            this.lvw_Attachments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvw_Attachments.Location = new System.Drawing.Point(305, 80);
            this.lvw_Attachments.MultiSelect = false;
            this.lvw_Attachments.Name = "lvw_Attachments";
            this.lvw_Attachments.Size = new System.Drawing.Size(0, 0);
            this.lvw_Attachments.SmallImageList = this.ils_attachment;
            this.lvw_Attachments.TabIndex = 35;
            this.lvw_Attachments.UseCompatibleStateImageBehavior = false;
            this.lvw_Attachments.View = System.Windows.Forms.View.List;
            this.lvw_Attachments.DoubleClick += new System.EventHandler(this.lvw_Attachments_DoubleClick);
            // 
            // ils_attachment
            // 
            this.ils_attachment.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ils_attachment.ImageSize = new System.Drawing.Size(16, 16);
            this.ils_attachment.TransparentColor = System.Drawing.Color.White;
            // 
            // pix_Index
            // 
            this.pix_Index.AutoScroll = true;
            this.pix_Index.Location = new System.Drawing.Point(13, 22);
            this.pix_Index.Name = "pix_Index";
            this.pix_Index.Size = new System.Drawing.Size(0, 0);
            this.pix_Index.TabIndex = 36;
            // 
            // tbn_AddlInfo
            // 
            this.tbn_AddlInfo.Caption = "&Campaign";
            this.tbn_AddlInfo.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.tbn_AddlInfo.Description = "Campaign";
            this.tbn_AddlInfo.Hint = "Campaign";
            this.tbn_AddlInfo.Id = 24;
            this.tbn_AddlInfo.ImageIndex = 11;
            this.tbn_AddlInfo.Name = "tbn_AddlInfo";
            this.tbn_AddlInfo.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // bbtn_PrevPage
            // 
            this.bbtn_PrevPage.Caption = "Previous Page";
            this.bbtn_PrevPage.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_PrevPage.Hint = "Previous Page";
            this.bbtn_PrevPage.Id = 18;
            this.bbtn_PrevPage.ImageIndex = 10;
            this.bbtn_PrevPage.Name = "bbtn_PrevPage";
            // 
            // bar4
            // 
            this.bar4.BarName = "Brightness";
            this.bar4.DockCol = 0;
            this.bar4.DockRow = 1;
            this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar4.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.bei_Brightness, "", false, true, true, 42),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.bei_Contrast, "", false, true, true, 44)});
            this.bar4.OptionsBar.AllowQuickCustomization = false;
            this.bar4.OptionsBar.DisableClose = true;
            this.bar4.OptionsBar.DisableCustomization = true;
            this.bar4.OptionsBar.DrawDragBorder = false;
            this.bar4.OptionsBar.UseWholeRow = true;
            this.bar4.Text = "Brightness";
            // 
            // bei_Brightness
            // 
            this.bei_Brightness.Caption = "Brightness";
            this.bei_Brightness.CategoryGuid = new System.Guid("b26554b3-1bee-4b8f-a01e-8ffb1f0f8137");
            this.bei_Brightness.Edit = this.repositoryItemSpinEdit2;
            this.bei_Brightness.EditValue = "0";
            this.bei_Brightness.Id = 22;
            this.bei_Brightness.Name = "bei_Brightness";
            this.bei_Brightness.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemSpinEdit2
            // 
            this.repositoryItemSpinEdit2.AllowFocused = false;
            this.repositoryItemSpinEdit2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemSpinEdit2.MaxLength = 3;
            this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // bei_Contrast
            // 
            this.bei_Contrast.Caption = "Contrast";
            this.bei_Contrast.CategoryGuid = new System.Guid("b26554b3-1bee-4b8f-a01e-8ffb1f0f8137");
            this.bei_Contrast.Edit = this.repositoryItemSpinEdit3;
            this.bei_Contrast.EditValue = "0";
            this.bei_Contrast.Id = 23;
            this.bei_Contrast.Name = "bei_Contrast";
            this.bei_Contrast.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemSpinEdit3
            // 
            this.repositoryItemSpinEdit3.AllowFocused = false;
            this.repositoryItemSpinEdit3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit3.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemSpinEdit3.MaxLength = 3;
            this.repositoryItemSpinEdit3.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
            // 
            // bbtn_NextPage
            // 
            this.bbtn_NextPage.Caption = "Next Page";
            this.bbtn_NextPage.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_NextPage.Hint = "Next Page";
            this.bbtn_NextPage.Id = 17;
            this.bbtn_NextPage.ImageIndex = 9;
            this.bbtn_NextPage.Name = "bbtn_NextPage";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 76);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pnl_Folder);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnl_Dialog);
            this.splitContainer1.Panel2.Controls.Add(this.btn_ShowHide);
            this.splitContainer1.Size = new System.Drawing.Size(931, 403);
            this.splitContainer1.SplitterDistance = 142;
            this.splitContainer1.TabIndex = 9;
            // 
            // pnl_Folder
            // 
            this.pnl_Folder.Controls.Add(this.pnl_FolderFooter);
            this.pnl_Folder.Controls.Add(this.pnl_TreeView);
            this.pnl_Folder.Controls.Add(this.pnl_ShowFolders);
            this.pnl_Folder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Folder.Location = new System.Drawing.Point(0, 0);
            this.pnl_Folder.Name = "pnl_Folder";
            this.pnl_Folder.Size = new System.Drawing.Size(142, 403);
            this.pnl_Folder.TabIndex = 4;
            // 
            // pnl_FolderFooter
            // 
            this.pnl_FolderFooter.BackColor = System.Drawing.SystemColors.Control;
            this.pnl_FolderFooter.Controls.Add(this.lbl_FolderFooter);
            this.pnl_FolderFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_FolderFooter.Location = new System.Drawing.Point(0, 363);
            this.pnl_FolderFooter.Name = "pnl_FolderFooter";
            this.pnl_FolderFooter.Size = new System.Drawing.Size(142, 40);
            this.pnl_FolderFooter.TabIndex = 2;
            // 
            // lbl_FolderFooter
            // 
            this.lbl_FolderFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_FolderFooter.Location = new System.Drawing.Point(0, 0);
            this.lbl_FolderFooter.Name = "lbl_FolderFooter";
            this.lbl_FolderFooter.Size = new System.Drawing.Size(142, 40);
            this.lbl_FolderFooter.TabIndex = 0;
            this.lbl_FolderFooter.Text = "This Communication has been indexed into folder";
            // 
            // pnl_TreeView
            // 
            this.pnl_TreeView.Controls.Add(this.tvw_Generic);
            this.pnl_TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_TreeView.Location = new System.Drawing.Point(0, 44);
            this.pnl_TreeView.Name = "pnl_TreeView";
            this.pnl_TreeView.Size = new System.Drawing.Size(142, 359);
            this.pnl_TreeView.TabIndex = 1;
            // 
            // tvw_Generic
            // 
            this.tvw_Generic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw_Generic.Enabled = false;
            this.tvw_Generic.HideSelection = false;
            this.tvw_Generic.ImageIndex = 0;
            this.tvw_Generic.ImageList = this.imageList1;
            this.tvw_Generic.Location = new System.Drawing.Point(0, 0);
            this.tvw_Generic.Name = "tvw_Generic";
            this.tvw_Generic.SelectedImageIndex = 0;
            this.tvw_Generic.Size = new System.Drawing.Size(142, 359);
            this.tvw_Generic.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Folder Open.png");
            this.imageList1.Images.SetKeyName(1, "Folder Closed.png");
            // 
            // pnl_ShowFolders
            // 
            this.pnl_ShowFolders.Controls.Add(this.chk_ExpandAllFolders);
            this.pnl_ShowFolders.Controls.Add(this.chk_ShowAllFolders);
            this.pnl_ShowFolders.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_ShowFolders.Location = new System.Drawing.Point(0, 0);
            this.pnl_ShowFolders.Name = "pnl_ShowFolders";
            this.pnl_ShowFolders.Size = new System.Drawing.Size(142, 44);
            this.pnl_ShowFolders.TabIndex = 0;
            // 
            // chk_ExpandAllFolders
            // 
            this.chk_ExpandAllFolders.EditValue = true;
            this.chk_ExpandAllFolders.Enabled = false;
            this.chk_ExpandAllFolders.Location = new System.Drawing.Point(10, 23);
            this.chk_ExpandAllFolders.Name = "chk_ExpandAllFolders";
            this.chk_ExpandAllFolders.Properties.AllowFocused = false;
            this.chk_ExpandAllFolders.Properties.Caption = "Expand All Folders";
            this.chk_ExpandAllFolders.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chk_ExpandAllFolders.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.chk_ExpandAllFolders.Size = new System.Drawing.Size(110, 19);
            this.chk_ExpandAllFolders.TabIndex = 12;
            // 
            // chk_ShowAllFolders
            // 
            this.chk_ShowAllFolders.Enabled = false;
            this.chk_ShowAllFolders.Location = new System.Drawing.Point(10, 5);
            this.chk_ShowAllFolders.Name = "chk_ShowAllFolders";
            this.chk_ShowAllFolders.Properties.AllowFocused = false;
            this.chk_ShowAllFolders.Properties.Caption = "Show All Folders";
            this.chk_ShowAllFolders.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chk_ShowAllFolders.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.chk_ShowAllFolders.Size = new System.Drawing.Size(110, 19);
            this.chk_ShowAllFolders.TabIndex = 7;
            // 
            // pnl_Dialog
            // 
            this.pnl_Dialog.Controls.Add(this.pnl_Index);
            this.pnl_Dialog.Controls.Add(this.pnl_Hide);
            this.pnl_Dialog.Controls.Add(this.pnl_body);
            this.pnl_Dialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Dialog.Location = new System.Drawing.Point(6, 0);
            this.pnl_Dialog.Name = "pnl_Dialog";
            this.pnl_Dialog.Size = new System.Drawing.Size(779, 403);
            this.pnl_Dialog.TabIndex = 1;
            // 
            // pnl_Hide
            // 
            this.pnl_Hide.Controls.Add(this.lbl_Interests);
            this.pnl_Hide.Controls.Add(this.lbl_Campaign);
            this.pnl_Hide.Controls.Add(this.lbl_Weighting);
            this.pnl_Hide.Controls.Add(this.lbl_Stage);
            this.pnl_Hide.Controls.Add(this.cbx_Interests);
            this.pnl_Hide.Controls.Add(this.cmb_Weighting);
            this.pnl_Hide.Controls.Add(this.cmb_Stage);
            this.pnl_Hide.Controls.Add(this.cmb_Campaign);
            this.pnl_Hide.Controls.Add(this.hd_2);
            this.pnl_Hide.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Hide.Location = new System.Drawing.Point(0, 246);
            this.pnl_Hide.Name = "pnl_Hide";
            this.pnl_Hide.Size = new System.Drawing.Size(779, 67);
            this.pnl_Hide.TabIndex = 4;
            this.pnl_Hide.TabStop = true;
            // 
            // lbl_Interests
            // 
            this.lbl_Interests.AutoSize = true;
            this.lbl_Interests.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Interests.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Interests.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Interests.Location = new System.Drawing.Point(520, 10);
            this.lbl_Interests.Name = "lbl_Interests";
            this.lbl_Interests.ReadOnly = true;
            this.lbl_Interests.Size = new System.Drawing.Size(51, 13);
            this.lbl_Interests.TabIndex = 0;
            this.lbl_Interests.Text = "Interests";
            // 
            // lbl_Campaign
            // 
            this.lbl_Campaign.AutoSize = true;
            this.lbl_Campaign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Campaign.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Campaign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Campaign.Location = new System.Drawing.Point(8, 10);
            this.lbl_Campaign.Name = "lbl_Campaign";
            this.lbl_Campaign.ReadOnly = true;
            this.lbl_Campaign.Size = new System.Drawing.Size(54, 13);
            this.lbl_Campaign.TabIndex = 0;
            this.lbl_Campaign.Text = "Campaign";
            // 
            // lbl_Weighting
            // 
            this.lbl_Weighting.AutoSize = true;
            this.lbl_Weighting.Location = new System.Drawing.Point(296, 32);
            this.lbl_Weighting.Name = "lbl_Weighting";
            this.lbl_Weighting.Size = new System.Drawing.Size(55, 13);
            this.lbl_Weighting.TabIndex = 0;
            this.lbl_Weighting.Text = "Weighting";
            // 
            // lbl_Stage
            // 
            this.lbl_Stage.AutoSize = true;
            this.lbl_Stage.Location = new System.Drawing.Point(296, 10);
            this.lbl_Stage.Name = "lbl_Stage";
            this.lbl_Stage.Size = new System.Drawing.Size(35, 13);
            this.lbl_Stage.TabIndex = 0;
            this.lbl_Stage.Text = "Stage";
            // 
            // cbx_Interests
            // 
            this.cbx_Interests.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.cbx_Interests.Appearance.Options.UseBackColor = true;
            this.cbx_Interests.CheckOnClick = true;
            this.cbx_Interests.Enabled = false;
            this.cbx_Interests.Location = new System.Drawing.Point(598, 8);
            this.cbx_Interests.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cbx_Interests.Name = "cbx_Interests";
            this.cbx_Interests.Size = new System.Drawing.Size(170, 52);
            this.cbx_Interests.TabIndex = 4;
            // 
            // cmb_Weighting
            // 
            this.cmb_Weighting.EnterMoveNextControl = true;
            this.cmb_Weighting.ItemHeight = 7;
            this.cmb_Weighting.Location = new System.Drawing.Point(352, 32);
            this.cmb_Weighting.MaxLength = 20;
            this.cmb_Weighting.MustBeValid = false;
            this.cmb_Weighting.Name = "cmb_Weighting";
            this.cmb_Weighting.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Weighting.Properties.Appearance.Options.UseFont = true;
            this.cmb_Weighting.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Weighting.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Weighting.Properties.MaxLength = 20;
            this.cmb_Weighting.Properties.ReadOnly = true;
            this.cmb_Weighting.Size = new System.Drawing.Size(150, 20);
            this.cmb_Weighting.Sorted = false;
            this.cmb_Weighting.TabIndex = 3;
            // 
            // cmb_Stage
            // 
            this.cmb_Stage.EnterMoveNextControl = true;
            this.cmb_Stage.ItemHeight = 7;
            this.cmb_Stage.Location = new System.Drawing.Point(352, 8);
            this.cmb_Stage.MaxLength = 20;
            this.cmb_Stage.MustBeValid = false;
            this.cmb_Stage.Name = "cmb_Stage";
            this.cmb_Stage.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Stage.Properties.Appearance.Options.UseFont = true;
            this.cmb_Stage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Stage.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Stage.Properties.MaxLength = 20;
            this.cmb_Stage.Properties.ReadOnly = true;
            this.cmb_Stage.Size = new System.Drawing.Size(150, 20);
            this.cmb_Stage.Sorted = false;
            this.cmb_Stage.TabIndex = 2;
            // 
            // cmb_Campaign
            // 
            this.cmb_Campaign.EnterMoveNextControl = true;
            this.cmb_Campaign.ItemHeight = 7;
            this.cmb_Campaign.Location = new System.Drawing.Point(112, 8);
            this.cmb_Campaign.MaxLength = 0;
            this.cmb_Campaign.MustBeValid = true;
            this.cmb_Campaign.Name = "cmb_Campaign";
            this.cmb_Campaign.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Campaign.Properties.Appearance.Options.UseFont = true;
            this.cmb_Campaign.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Campaign.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Campaign.Properties.ReadOnly = true;
            this.cmb_Campaign.Size = new System.Drawing.Size(170, 20);
            this.cmb_Campaign.Sorted = false;
            this.cmb_Campaign.TabIndex = 1;
            // 
            // hd_2
            // 
            this.hd_2.Caption = "";
            this.hd_2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hd_2.Image = ((System.Drawing.Bitmap)(resources.GetObject("hd_2.Image")));
            this.hd_2.Location = new System.Drawing.Point(1, -6);
            this.hd_2.Name = "hd_2";
            this.hd_2.ShowCaption = false;
            this.hd_2.ShowImage = false;
            this.hd_2.Size = new System.Drawing.Size(780, 15);
            this.hd_2.TabIndex = 74;
            this.hd_2.TabStop = false;
            // 
            // pnl_body
            // 
            this.pnl_body.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnl_body.Controls.Add(this.rdg_Indexon);
            this.pnl_body.Controls.Add(this.lbl_Published);
            this.pnl_body.Controls.Add(this.cmb_AssnToStaff);
            this.pnl_body.Controls.Add(this.lbl_AssnToStaff);
            this.pnl_body.Controls.Add(this.cmb_ContactProspect);
            this.pnl_body.Controls.Add(this.lbl_ContactProspect);
            this.pnl_body.Controls.Add(this.chk_Published);
            this.pnl_body.Controls.Add(this.lbl_Year);
            this.pnl_body.Controls.Add(this.cmb_Year);
            this.pnl_body.Controls.Add(this.cmb_Client);
            this.pnl_body.Controls.Add(this.cmb_Supplier);
            this.pnl_body.Controls.Add(this.lbl_Supplier);
            this.pnl_body.Controls.Add(this.cmb_Contact);
            this.pnl_body.Controls.Add(this.lbl_Contact);
            this.pnl_body.Controls.Add(this.hd_1);
            this.pnl_body.Controls.Add(this.cmb_EndDate);
            this.pnl_body.Controls.Add(this.lbl_TimeComplete);
            this.pnl_body.Controls.Add(this.cmb_EndTime);
            this.pnl_body.Controls.Add(this.lbl_CommStatus);
            this.pnl_body.Controls.Add(this.cmb_CommStatus);
            this.pnl_body.Controls.Add(this.lbl_CallType);
            this.pnl_body.Controls.Add(this.cmb_CallType);
            this.pnl_body.Controls.Add(this.cmb_Priority);
            this.pnl_body.Controls.Add(this.lbl_Priority);
            this.pnl_body.Controls.Add(this.cmb_TimeIn);
            this.pnl_body.Controls.Add(this.btn_ClientInfo);
            this.pnl_body.Controls.Add(this.cmb_DateIn);
            this.pnl_body.Controls.Add(this.lbl_TimeIn);
            this.pnl_body.Controls.Add(this.lbl_Client);
            this.pnl_body.Controls.Add(this.lbl_Staff);
            this.pnl_body.Controls.Add(this.txt_Desc);
            this.pnl_body.Controls.Add(this.lbl_Job);
            this.pnl_body.Controls.Add(this.cmb_Job);
            this.pnl_body.Controls.Add(this.lbl_Desc);
            this.pnl_body.Controls.Add(this.cmb_Staff);
            this.pnl_body.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_body.Location = new System.Drawing.Point(0, 0);
            this.pnl_body.Name = "pnl_body";
            this.pnl_body.Size = new System.Drawing.Size(779, 246);
            this.pnl_body.TabIndex = 3;
            // 
            // rdg_Indexon
            // 
            this.rdg_Indexon.Enabled = false;
            this.rdg_Indexon.Location = new System.Drawing.Point(600, 119);
            this.rdg_Indexon.Name = "rdg_Indexon";
            this.rdg_Indexon.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.rdg_Indexon.Properties.Appearance.Options.UseBackColor = true;
            this.rdg_Indexon.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Client"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Contact"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Prospect"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Supplier")});
            this.rdg_Indexon.Size = new System.Drawing.Size(168, 70);
            this.rdg_Indexon.TabIndex = 123;
            this.rdg_Indexon.SelectedIndexChanged += new System.EventHandler(this.rdg_Indexon_SelectedIndexChanged);
            // 
            // lbl_Published
            // 
            this.lbl_Published.AutoSize = true;
            this.lbl_Published.Location = new System.Drawing.Point(296, 60);
            this.lbl_Published.Name = "lbl_Published";
            this.lbl_Published.Size = new System.Drawing.Size(40, 13);
            this.lbl_Published.TabIndex = 122;
            this.lbl_Published.Text = "Publish";
            // 
            // cmb_AssnToStaff
            // 
            this.cmb_AssnToStaff.EnterMoveNextControl = true;
            this.cmb_AssnToStaff.ItemHeight = 7;
            this.cmb_AssnToStaff.Location = new System.Drawing.Point(112, 84);
            this.cmb_AssnToStaff.MaxLength = 0;
            this.cmb_AssnToStaff.MustBeValid = true;
            this.cmb_AssnToStaff.Name = "cmb_AssnToStaff";
            this.cmb_AssnToStaff.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_AssnToStaff.Properties.Appearance.Options.UseFont = true;
            this.cmb_AssnToStaff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_AssnToStaff.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_AssnToStaff.Properties.NullText = "";
            this.cmb_AssnToStaff.Properties.ReadOnly = true;
            this.cmb_AssnToStaff.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_AssnToStaff.Size = new System.Drawing.Size(168, 20);
            this.cmb_AssnToStaff.TabIndex = 4;
            // 
            // lbl_AssnToStaff
            // 
            this.lbl_AssnToStaff.AutoSize = true;
            this.lbl_AssnToStaff.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_AssnToStaff.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_AssnToStaff.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_AssnToStaff.Location = new System.Drawing.Point(10, 86);
            this.lbl_AssnToStaff.Name = "lbl_AssnToStaff";
            this.lbl_AssnToStaff.ReadOnly = true;
            this.lbl_AssnToStaff.Size = new System.Drawing.Size(53, 13);
            this.lbl_AssnToStaff.TabIndex = 121;
            this.lbl_AssnToStaff.Text = "Assign To";
            // 
            // cmb_ContactProspect
            // 
            this.cmb_ContactProspect.EnterMoveNextControl = true;
            this.cmb_ContactProspect.ItemHeight = 13;
            this.cmb_ContactProspect.Location = new System.Drawing.Point(112, 216);
            this.cmb_ContactProspect.MaxLength = 0;
            this.cmb_ContactProspect.MustBeValid = true;
            this.cmb_ContactProspect.Name = "cmb_ContactProspect";
            this.cmb_ContactProspect.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_ContactProspect.Properties.Appearance.Options.UseFont = true;
            this.cmb_ContactProspect.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_ContactProspect.Properties.DropDownRows = 13;
            this.cmb_ContactProspect.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_ContactProspect.Properties.NullText = "";
            this.cmb_ContactProspect.Properties.ReadOnly = true;
            this.cmb_ContactProspect.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_ContactProspect.Size = new System.Drawing.Size(285, 20);
            this.cmb_ContactProspect.TabIndex = 11;
            // 
            // lbl_ContactProspect
            // 
            this.lbl_ContactProspect.AutoSize = true;
            this.lbl_ContactProspect.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_ContactProspect.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_ContactProspect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_ContactProspect.Location = new System.Drawing.Point(10, 216);
            this.lbl_ContactProspect.Name = "lbl_ContactProspect";
            this.lbl_ContactProspect.ReadOnly = true;
            this.lbl_ContactProspect.Size = new System.Drawing.Size(91, 13);
            this.lbl_ContactProspect.TabIndex = 117;
            this.lbl_ContactProspect.Text = "Contact/Prospect";
            // 
            // chk_Published
            // 
            this.chk_Published.Enabled = false;
            this.chk_Published.Location = new System.Drawing.Point(352, 62);
            this.chk_Published.Name = "chk_Published";
            this.chk_Published.Properties.AllowFocused = false;
            this.chk_Published.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.chk_Published.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.chk_Published.Size = new System.Drawing.Size(16, 19);
            this.chk_Published.TabIndex = 6;
            // 
            // lbl_Year
            // 
            this.lbl_Year.AutoSize = true;
            this.lbl_Year.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Year.Location = new System.Drawing.Point(10, 60);
            this.lbl_Year.Name = "lbl_Year";
            this.lbl_Year.Size = new System.Drawing.Size(29, 13);
            this.lbl_Year.TabIndex = 114;
            this.lbl_Year.Text = "Year";
            // 
            // cmb_Year
            // 
            this.cmb_Year.EnterMoveNextControl = true;
            this.cmb_Year.ItemHeight = 10;
            this.cmb_Year.Location = new System.Drawing.Point(112, 58);
            this.cmb_Year.MaxLength = 0;
            this.cmb_Year.MustBeValid = true;
            this.cmb_Year.Name = "cmb_Year";
            this.cmb_Year.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.cmb_Year.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Year.Properties.Appearance.Options.UseBackColor = true;
            this.cmb_Year.Properties.Appearance.Options.UseFont = true;
            this.cmb_Year.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Year.Properties.DropDownRows = 10;
            this.cmb_Year.Properties.Items.AddRange(new object[] {
            "1970",
            "1971",
            "1972",
            "1973",
            "1974",
            "1975",
            "1976",
            "1977",
            "1978",
            "1979",
            "1980",
            "1981",
            "1982",
            "1983",
            "1984",
            "1985",
            "1986",
            "1987",
            "1988",
            "1989",
            "1990",
            "1991",
            "1992",
            "1993",
            "1994",
            "1995",
            "1996",
            "1997",
            "1998",
            "1999",
            "2000",
            "2001",
            "2002",
            "2003",
            "2004",
            "2005",
            "2006",
            "2007",
            "2008",
            "2009",
            "2010",
            "2011",
            "2012",
            "2013",
            "2014",
            "2015",
            "2016",
            "2017",
            "2018",
            "2019",
            "2020",
            "2021",
            "2022",
            "2023",
            "2024",
            "2025",
            "2026",
            "2027",
            "2028",
            "2029",
            "2030"});
            this.cmb_Year.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Year.Properties.ReadOnly = true;
            this.cmb_Year.Size = new System.Drawing.Size(85, 20);
            this.cmb_Year.Sorted = false;
            this.cmb_Year.TabIndex = 3;
            // 
            // cmb_Client
            // 
            this.cmb_Client.EnterMoveNextControl = true;
            this.cmb_Client.ItemHeight = 20;
            this.cmb_Client.Location = new System.Drawing.Point(112, 118);
            this.cmb_Client.MaxLength = 0;
            this.cmb_Client.MustBeValid = true;
            this.cmb_Client.Name = "cmb_Client";
            this.cmb_Client.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_Client.Properties.Appearance.Options.UseFont = true;
            this.cmb_Client.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Client.Properties.DropDownRows = 20;
            this.cmb_Client.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Client.Properties.NullText = "";
            this.cmb_Client.Properties.ReadOnly = true;
            this.cmb_Client.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_Client.Size = new System.Drawing.Size(285, 20);
            this.cmb_Client.TabIndex = 12;
            // 
            // cmb_Supplier
            // 
            this.cmb_Supplier.EnterMoveNextControl = true;
            this.cmb_Supplier.ItemHeight = 20;
            this.cmb_Supplier.Location = new System.Drawing.Point(471, 210);
            this.cmb_Supplier.MaxLength = 0;
            this.cmb_Supplier.MustBeValid = true;
            this.cmb_Supplier.Name = "cmb_Supplier";
            this.cmb_Supplier.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Supplier.Properties.Appearance.Options.UseFont = true;
            this.cmb_Supplier.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Supplier.Properties.DropDownRows = 20;
            this.cmb_Supplier.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Supplier.Properties.NullText = "";
            this.cmb_Supplier.Properties.ReadOnly = true;
            this.cmb_Supplier.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_Supplier.Size = new System.Drawing.Size(285, 20);
            this.cmb_Supplier.TabIndex = 14;
            // 
            // lbl_Supplier
            // 
            this.lbl_Supplier.AutoSize = true;
            this.lbl_Supplier.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Supplier.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Supplier.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Supplier.Location = new System.Drawing.Point(424, 211);
            this.lbl_Supplier.Name = "lbl_Supplier";
            this.lbl_Supplier.ReadOnly = true;
            this.lbl_Supplier.Size = new System.Drawing.Size(45, 13);
            this.lbl_Supplier.TabIndex = 0;
            this.lbl_Supplier.Text = "Supplier";
            // 
            // cmb_Contact
            // 
            this.cmb_Contact.EnterMoveNextControl = true;
            this.cmb_Contact.ItemHeight = 7;
            this.cmb_Contact.Location = new System.Drawing.Point(112, 167);
            this.cmb_Contact.MaxLength = 0;
            this.cmb_Contact.MustBeValid = false;
            this.cmb_Contact.Name = "cmb_Contact";
            this.cmb_Contact.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Contact.Properties.Appearance.Options.UseFont = true;
            this.cmb_Contact.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Contact.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Contact.Properties.ReadOnly = true;
            this.cmb_Contact.Size = new System.Drawing.Size(285, 20);
            this.cmb_Contact.Sorted = false;
            this.cmb_Contact.TabIndex = 15;
            // 
            // lbl_Contact
            // 
            this.lbl_Contact.AutoSize = true;
            this.lbl_Contact.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Contact.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Contact.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Contact.Location = new System.Drawing.Point(10, 170);
            this.lbl_Contact.Name = "lbl_Contact";
            this.lbl_Contact.ReadOnly = true;
            this.lbl_Contact.Size = new System.Drawing.Size(45, 13);
            this.lbl_Contact.TabIndex = 0;
            this.lbl_Contact.Text = "Contact";
            // 
            // hd_1
            // 
            this.hd_1.Caption = "";
            this.hd_1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hd_1.Image = ((System.Drawing.Bitmap)(resources.GetObject("hd_1.Image")));
            this.hd_1.Location = new System.Drawing.Point(0, 105);
            this.hd_1.Name = "hd_1";
            this.hd_1.ShowCaption = false;
            this.hd_1.ShowImage = false;
            this.hd_1.Size = new System.Drawing.Size(800, 8);
            this.hd_1.TabIndex = 0;
            this.hd_1.TabStop = false;
            // 
            // cmb_EndDate
            // 
            this.cmb_EndDate.Date = new System.DateTime(((long)(0)));
            this.cmb_EndDate.EditValue = null;
            this.cmb_EndDate.EnterMoveNextControl = true;
            this.cmb_EndDate.Location = new System.Drawing.Point(600, 34);
            this.cmb_EndDate.Name = "cmb_EndDate";
            this.cmb_EndDate.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_EndDate.Properties.Appearance.Options.UseFont = true;
            this.cmb_EndDate.Properties.AutoHeight = false;
            serializableAppearanceObject1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            serializableAppearanceObject1.ForeColor = System.Drawing.SystemColors.WindowText;
            serializableAppearanceObject1.Options.UseBackColor = true;
            serializableAppearanceObject1.Options.UseFont = true;
            serializableAppearanceObject1.Options.UseForeColor = true;
            this.cmb_EndDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, false)});
            this.cmb_EndDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmb_EndDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.cmb_EndDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_EndDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            this.cmb_EndDate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_EndDate.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_EndDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
            this.cmb_EndDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.cmb_EndDate.Properties.Mask.PlaceHolder = ' ';
            this.cmb_EndDate.Properties.NullText = " ";
            this.cmb_EndDate.Size = new System.Drawing.Size(85, 19);
            this.cmb_EndDate.TabIndex = 8;
            this.cmb_EndDate.EditValueChanged += new System.EventHandler(this.cmb_EndDate_EditValueChanged);
            // 
            // lbl_TimeComplete
            // 
            this.lbl_TimeComplete.AutoSize = true;
            this.lbl_TimeComplete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_TimeComplete.Location = new System.Drawing.Point(520, 36);
            this.lbl_TimeComplete.Name = "lbl_TimeComplete";
            this.lbl_TimeComplete.Size = new System.Drawing.Size(73, 13);
            this.lbl_TimeComplete.TabIndex = 0;
            this.lbl_TimeComplete.Text = "Completed on";
            // 
            // cmb_EndTime
            // 
            this.cmb_EndTime.EnterMoveNextControl = true;
            this.cmb_EndTime.ItemHeight = 13;
            this.cmb_EndTime.Location = new System.Drawing.Point(688, 34);
            this.cmb_EndTime.MaxLength = 0;
            this.cmb_EndTime.MustBeValid = false;
            this.cmb_EndTime.Name = "cmb_EndTime";
            this.cmb_EndTime.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_EndTime.Properties.Appearance.Options.UseFont = true;
            this.cmb_EndTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_EndTime.Properties.DropDownRows = 13;
            this.cmb_EndTime.Properties.Items.AddRange(new object[] {
            "00:00 ",
            "00:15 ",
            "00:30 ",
            "00:45 ",
            "01:00 ",
            "01:15 ",
            "01:30 ",
            "01:45 ",
            "02:00 ",
            "02:15 ",
            "02:30 ",
            "02:45 ",
            "03:00 ",
            "03:15 ",
            "03:30 ",
            "03:45 ",
            "04:00 ",
            "04:15 ",
            "04:30 ",
            "04:45 ",
            "05:00 ",
            "05:15 ",
            "05:30 ",
            "05:45 ",
            "06:00 ",
            "06:15 ",
            "06:30 ",
            "06:45 ",
            "07:00 ",
            "07:15 ",
            "07:30 ",
            "07:45 ",
            "08:00 ",
            "08:15 ",
            "08:30 ",
            "08:45 ",
            "09:00 ",
            "09:15 ",
            "09:30 ",
            "09:45 ",
            "10:00 ",
            "10:15 ",
            "10:30 ",
            "10:45 ",
            "11:00 ",
            "11:15 ",
            "11:30 ",
            "11:45 ",
            "12:00 ",
            "12:15 ",
            "12:30 ",
            "12:45 ",
            "13:00 ",
            "13:15 ",
            "13:30 ",
            "13:45 ",
            "14:00 ",
            "14:15 ",
            "14:30 ",
            "14:45 ",
            "15:00 ",
            "15:15 ",
            "15:30 ",
            "15:45 ",
            "16:00 ",
            "16:15 ",
            "16:30 ",
            "16:45 ",
            "17:00 ",
            "17:15 ",
            "17:30 ",
            "17:45 ",
            "18:00 ",
            "18:15 ",
            "18:30 ",
            "18:45 ",
            "19:00 ",
            "19:15 ",
            "19:30 ",
            "19:45 ",
            "20:00 ",
            "20:15 ",
            "20:30 ",
            "20:45 ",
            "21:00 ",
            "21:15 ",
            "21:30 ",
            "21:45 ",
            "22:00 ",
            "22:15 ",
            "22:30 ",
            "22:45 ",
            "23:00 ",
            "23:15 ",
            "23:30 ",
            "23:45 "});
            this.cmb_EndTime.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_EndTime.Size = new System.Drawing.Size(80, 20);
            this.cmb_EndTime.Sorted = false;
            this.cmb_EndTime.TabIndex = 9;
            this.cmb_EndTime.SelectedIndexChanged += new System.EventHandler(this.cmb_EndTime_SelectedIndexChanged);
            // 
            // lbl_CommStatus
            // 
            this.lbl_CommStatus.AutoSize = true;
            this.lbl_CommStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_CommStatus.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_CommStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_CommStatus.Location = new System.Drawing.Point(520, 12);
            this.lbl_CommStatus.Name = "lbl_CommStatus";
            this.lbl_CommStatus.ReadOnly = true;
            this.lbl_CommStatus.Size = new System.Drawing.Size(38, 13);
            this.lbl_CommStatus.TabIndex = 0;
            this.lbl_CommStatus.Text = "Status";
            // 
            // cmb_CommStatus
            // 
            this.cmb_CommStatus.EnterMoveNextControl = true;
            this.cmb_CommStatus.ItemHeight = 7;
            this.cmb_CommStatus.Location = new System.Drawing.Point(600, 10);
            this.cmb_CommStatus.MaxLength = 20;
            this.cmb_CommStatus.MustBeValid = true;
            this.cmb_CommStatus.Name = "cmb_CommStatus";
            this.cmb_CommStatus.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_CommStatus.Properties.Appearance.Options.UseFont = true;
            this.cmb_CommStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_CommStatus.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_CommStatus.Properties.MaxLength = 20;
            this.cmb_CommStatus.Size = new System.Drawing.Size(85, 20);
            this.cmb_CommStatus.Sorted = false;
            this.cmb_CommStatus.TabIndex = 7;
            this.cmb_CommStatus.SelectedIndexChanged += new System.EventHandler(this.cmb_CommStatus_SelectedIndexChanged);
            // 
            // lbl_CallType
            // 
            this.lbl_CallType.AutoSize = true;
            this.lbl_CallType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_CallType.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_CallType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_CallType.Location = new System.Drawing.Point(296, 36);
            this.lbl_CallType.Name = "lbl_CallType";
            this.lbl_CallType.ReadOnly = true;
            this.lbl_CallType.Size = new System.Drawing.Size(31, 13);
            this.lbl_CallType.TabIndex = 0;
            this.lbl_CallType.Text = "Type";
            // 
            // cmb_CallType
            // 
            this.cmb_CallType.EnterMoveNextControl = true;
            this.cmb_CallType.ItemHeight = 7;
            this.cmb_CallType.Location = new System.Drawing.Point(352, 34);
            this.cmb_CallType.MaxLength = 20;
            this.cmb_CallType.MustBeValid = true;
            this.cmb_CallType.Name = "cmb_CallType";
            this.cmb_CallType.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_CallType.Properties.Appearance.Options.UseFont = true;
            this.cmb_CallType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_CallType.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_CallType.Properties.MaxLength = 20;
            this.cmb_CallType.Properties.ReadOnly = true;
            this.cmb_CallType.Size = new System.Drawing.Size(118, 20);
            this.cmb_CallType.Sorted = false;
            this.cmb_CallType.TabIndex = 5;
            // 
            // cmb_Priority
            // 
            this.cmb_Priority.EnterMoveNextControl = true;
            this.cmb_Priority.ItemHeight = 7;
            this.cmb_Priority.Location = new System.Drawing.Point(352, 10);
            this.cmb_Priority.MaxLength = 0;
            this.cmb_Priority.MustBeValid = true;
            this.cmb_Priority.Name = "cmb_Priority";
            this.cmb_Priority.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Priority.Properties.Appearance.Options.UseFont = true;
            this.cmb_Priority.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Priority.Properties.Items.AddRange(new object[] {
            "High",
            "Normal",
            "Low"});
            this.cmb_Priority.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Priority.Properties.ReadOnly = true;
            this.cmb_Priority.Size = new System.Drawing.Size(118, 20);
            this.cmb_Priority.Sorted = false;
            this.cmb_Priority.TabIndex = 4;
            // 
            // lbl_Priority
            // 
            this.lbl_Priority.AutoSize = true;
            this.lbl_Priority.Location = new System.Drawing.Point(296, 12);
            this.lbl_Priority.Name = "lbl_Priority";
            this.lbl_Priority.Size = new System.Drawing.Size(41, 13);
            this.lbl_Priority.TabIndex = 0;
            this.lbl_Priority.Text = "Priority";
            // 
            // cmb_TimeIn
            // 
            this.cmb_TimeIn.EnterMoveNextControl = true;
            this.cmb_TimeIn.ItemHeight = 13;
            this.cmb_TimeIn.Location = new System.Drawing.Point(200, 34);
            this.cmb_TimeIn.MaxLength = 0;
            this.cmb_TimeIn.MustBeValid = false;
            this.cmb_TimeIn.Name = "cmb_TimeIn";
            this.cmb_TimeIn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_TimeIn.Properties.Appearance.Options.UseFont = true;
            this.cmb_TimeIn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_TimeIn.Properties.DropDownRows = 13;
            this.cmb_TimeIn.Properties.Items.AddRange(new object[] {
            "00:00 ",
            "00:15 ",
            "00:30 ",
            "00:45 ",
            "01:00 ",
            "01:15 ",
            "01:30 ",
            "01:45 ",
            "02:00 ",
            "02:15 ",
            "02:30 ",
            "02:45 ",
            "03:00 ",
            "03:15 ",
            "03:30 ",
            "03:45 ",
            "04:00 ",
            "04:15 ",
            "04:30 ",
            "04:45 ",
            "05:00 ",
            "05:15 ",
            "05:30 ",
            "05:45 ",
            "06:00 ",
            "06:15 ",
            "06:30 ",
            "06:45 ",
            "07:00 ",
            "07:15 ",
            "07:30 ",
            "07:45 ",
            "08:00 ",
            "08:15 ",
            "08:30 ",
            "08:45 ",
            "09:00 ",
            "09:15 ",
            "09:30 ",
            "09:45 ",
            "10:00 ",
            "10:15 ",
            "10:30 ",
            "10:45 ",
            "11:00 ",
            "11:15 ",
            "11:30 ",
            "11:45 ",
            "12:00 ",
            "12:15 ",
            "12:30 ",
            "12:45 ",
            "13:00 ",
            "13:15 ",
            "13:30 ",
            "13:45 ",
            "14:00 ",
            "14:15 ",
            "14:30 ",
            "14:45 ",
            "15:00 ",
            "15:15 ",
            "15:30 ",
            "15:45 ",
            "16:00 ",
            "16:15 ",
            "16:30 ",
            "16:45 ",
            "17:00 ",
            "17:15 ",
            "17:30 ",
            "17:45 ",
            "18:00 ",
            "18:15 ",
            "18:30 ",
            "18:45 ",
            "19:00 ",
            "19:15 ",
            "19:30 ",
            "19:45 ",
            "20:00 ",
            "20:15 ",
            "20:30 ",
            "20:45 ",
            "21:00 ",
            "21:15 ",
            "21:30 ",
            "21:45 ",
            "22:00 ",
            "22:15 ",
            "22:30 ",
            "22:45 ",
            "23:00 ",
            "23:15 ",
            "23:30 ",
            "23:45 "});
            this.cmb_TimeIn.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_TimeIn.Properties.ReadOnly = true;
            this.cmb_TimeIn.Size = new System.Drawing.Size(80, 20);
            this.cmb_TimeIn.Sorted = false;
            this.cmb_TimeIn.TabIndex = 2;
            // 
            // btn_ClientInfo
            // 
            this.btn_ClientInfo.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ClientInfo.Appearance.ForeColor = System.Drawing.Color.Black;
            this.btn_ClientInfo.Appearance.Options.UseFont = true;
            this.btn_ClientInfo.Appearance.Options.UseForeColor = true;
            this.btn_ClientInfo.Enabled = false;
            this.btn_ClientInfo.Location = new System.Drawing.Point(397, 118);
            this.btn_ClientInfo.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btn_ClientInfo.Name = "btn_ClientInfo";
            this.btn_ClientInfo.Size = new System.Drawing.Size(20, 20);
            this.btn_ClientInfo.TabIndex = 112;
            this.btn_ClientInfo.TabStop = false;
            this.btn_ClientInfo.Text = "...";
            // 
            // cmb_DateIn
            // 
            this.cmb_DateIn.Date = new System.DateTime(((long)(0)));
            this.cmb_DateIn.EditValue = null;
            this.cmb_DateIn.EnterMoveNextControl = true;
            this.cmb_DateIn.Location = new System.Drawing.Point(112, 34);
            this.cmb_DateIn.Name = "cmb_DateIn";
            this.cmb_DateIn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_DateIn.Properties.Appearance.Options.UseFont = true;
            this.cmb_DateIn.Properties.AutoHeight = false;
            serializableAppearanceObject2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            serializableAppearanceObject2.ForeColor = System.Drawing.SystemColors.WindowText;
            serializableAppearanceObject2.Options.UseBackColor = true;
            serializableAppearanceObject2.Options.UseFont = true;
            serializableAppearanceObject2.Options.UseForeColor = true;
            this.cmb_DateIn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, false)});
            this.cmb_DateIn.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmb_DateIn.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.cmb_DateIn.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_DateIn.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            this.cmb_DateIn.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_DateIn.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_DateIn.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
            this.cmb_DateIn.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.cmb_DateIn.Properties.Mask.PlaceHolder = ' ';
            this.cmb_DateIn.Properties.NullText = " ";
            this.cmb_DateIn.Properties.ReadOnly = true;
            this.cmb_DateIn.Size = new System.Drawing.Size(85, 19);
            this.cmb_DateIn.TabIndex = 1;
            // 
            // lbl_TimeIn
            // 
            this.lbl_TimeIn.AutoSize = true;
            this.lbl_TimeIn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_TimeIn.Location = new System.Drawing.Point(10, 36);
            this.lbl_TimeIn.Name = "lbl_TimeIn";
            this.lbl_TimeIn.Size = new System.Drawing.Size(56, 13);
            this.lbl_TimeIn.TabIndex = 0;
            this.lbl_TimeIn.Text = "Date/Time";
            // 
            // lbl_Client
            // 
            this.lbl_Client.AutoSize = true;
            this.lbl_Client.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Client.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Client.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Client.Location = new System.Drawing.Point(10, 122);
            this.lbl_Client.Name = "lbl_Client";
            this.lbl_Client.ReadOnly = true;
            this.lbl_Client.Size = new System.Drawing.Size(34, 13);
            this.lbl_Client.TabIndex = 0;
            this.lbl_Client.Text = "Client";
            // 
            // lbl_Staff
            // 
            this.lbl_Staff.AutoSize = true;
            this.lbl_Staff.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Staff.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Staff.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Staff.Location = new System.Drawing.Point(10, 12);
            this.lbl_Staff.Name = "lbl_Staff";
            this.lbl_Staff.ReadOnly = true;
            this.lbl_Staff.Size = new System.Drawing.Size(31, 13);
            this.lbl_Staff.TabIndex = 0;
            this.lbl_Staff.Text = "Staff";
            // 
            // txt_Desc
            // 
            this.txt_Desc.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Desc.EditValue = "";
            this.txt_Desc.EnterMoveNextControl = true;
            this.txt_Desc.Location = new System.Drawing.Point(112, 195);
            this.txt_Desc.MaxLength = 100;
            this.txt_Desc.Name = "txt_Desc";
            this.txt_Desc.PasswordChar = '\0';
            this.txt_Desc.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Desc.Properties.MaxLength = 100;
            this.txt_Desc.Properties.ReadOnly = true;
            this.txt_Desc.Size = new System.Drawing.Size(656, 20);
            this.txt_Desc.TabIndex = 16;
            this.txt_Desc.TabStop = false;
            // 
            // lbl_Job
            // 
            this.lbl_Job.AutoSize = true;
            this.lbl_Job.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Job.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Job.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Job.Location = new System.Drawing.Point(10, 146);
            this.lbl_Job.Name = "lbl_Job";
            this.lbl_Job.ReadOnly = true;
            this.lbl_Job.Size = new System.Drawing.Size(24, 13);
            this.lbl_Job.TabIndex = 0;
            this.lbl_Job.Text = "Job";
            // 
            // cmb_Job
            // 
            this.cmb_Job.EnterMoveNextControl = true;
            this.cmb_Job.ItemHeight = 20;
            this.cmb_Job.Location = new System.Drawing.Point(112, 143);
            this.cmb_Job.MaxLength = 0;
            this.cmb_Job.MustBeValid = true;
            this.cmb_Job.Name = "cmb_Job";
            this.cmb_Job.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Job.Properties.Appearance.Options.UseFont = true;
            this.cmb_Job.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Job.Properties.DropDownRows = 20;
            this.cmb_Job.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Job.Properties.NullText = "";
            this.cmb_Job.Properties.ReadOnly = true;
            this.cmb_Job.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_Job.Size = new System.Drawing.Size(285, 20);
            this.cmb_Job.TabIndex = 13;
            // 
            // lbl_Desc
            // 
            this.lbl_Desc.AutoSize = true;
            this.lbl_Desc.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbl_Desc.Location = new System.Drawing.Point(10, 195);
            this.lbl_Desc.Name = "lbl_Desc";
            this.lbl_Desc.Size = new System.Drawing.Size(43, 13);
            this.lbl_Desc.TabIndex = 0;
            this.lbl_Desc.Text = "Subject";
            // 
            // cmb_Staff
            // 
            this.cmb_Staff.EnterMoveNextControl = true;
            this.cmb_Staff.ItemHeight = 20;
            this.cmb_Staff.Location = new System.Drawing.Point(112, 10);
            this.cmb_Staff.MaxLength = 0;
            this.cmb_Staff.MustBeValid = true;
            this.cmb_Staff.Name = "cmb_Staff";
            this.cmb_Staff.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Staff.Properties.Appearance.Options.UseFont = true;
            this.cmb_Staff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Staff.Properties.DropDownRows = 20;
            this.cmb_Staff.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Staff.Properties.NullText = "";
            this.cmb_Staff.Properties.ReadOnly = true;
            this.cmb_Staff.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_Staff.Size = new System.Drawing.Size(168, 20);
            this.cmb_Staff.TabIndex = 0;
            // 
            // btn_ShowHide
            // 
            this.btn_ShowHide.Dock = System.Windows.Forms.DockStyle.Left;
            this.btn_ShowHide.Location = new System.Drawing.Point(0, 0);
            this.btn_ShowHide.Name = "btn_ShowHide";
            this.btn_ShowHide.Size = new System.Drawing.Size(6, 403);
            this.btn_ShowHide.TabIndex = 0;
            this.btn_ShowHide.Click += new System.EventHandler(this.btn_ShowHide_Click);
            // 
            // bbtn_FlipHorizontal
            // 
            this.bbtn_FlipHorizontal.Caption = "Flip";
            this.bbtn_FlipHorizontal.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_FlipHorizontal.Hint = "Flip";
            this.bbtn_FlipHorizontal.Id = 15;
            this.bbtn_FlipHorizontal.ImageIndex = 8;
            this.bbtn_FlipHorizontal.Name = "bbtn_FlipHorizontal";
            // 
            // bbtn_Next
            // 
            this.bbtn_Next.Caption = "Next";
            this.bbtn_Next.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_Next.Hint = "Next";
            this.bbtn_Next.Id = 8;
            this.bbtn_Next.ImageIndex = 2;
            this.bbtn_Next.Name = "bbtn_Next";
            // 
            // bbtn_RotateRight
            // 
            this.bbtn_RotateRight.Caption = "Rotate Right";
            this.bbtn_RotateRight.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_RotateRight.Hint = "Rotate Right";
            this.bbtn_RotateRight.Id = 14;
            this.bbtn_RotateRight.ImageIndex = 7;
            this.bbtn_RotateRight.Name = "bbtn_RotateRight";
            // 
            // bbtn_Previous
            // 
            this.bbtn_Previous.Caption = "Previous";
            this.bbtn_Previous.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_Previous.Hint = "Previous";
            this.bbtn_Previous.Id = 9;
            this.bbtn_Previous.ImageIndex = 1;
            this.bbtn_Previous.Name = "bbtn_Previous";
            // 
            // bbtn_ZoomIn
            // 
            this.bbtn_ZoomIn.Caption = "Zoom In";
            this.bbtn_ZoomIn.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_ZoomIn.Hint = "Zoom In";
            this.bbtn_ZoomIn.Id = 10;
            this.bbtn_ZoomIn.ImageIndex = 4;
            this.bbtn_ZoomIn.Name = "bbtn_ZoomIn";
            // 
            // bbtn_Save
            // 
            this.bbtn_Save.Caption = "Save && Close";
            this.bbtn_Save.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_Save.Id = 7;
            this.bbtn_Save.ImageIndex = 0;
            this.bbtn_Save.Name = "bbtn_Save";
            this.bbtn_Save.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // bbtn_ZoomOut
            // 
            this.bbtn_ZoomOut.Caption = "Zoom Out";
            this.bbtn_ZoomOut.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_ZoomOut.Hint = "Zoom Out";
            this.bbtn_ZoomOut.Id = 11;
            this.bbtn_ZoomOut.ImageIndex = 3;
            this.bbtn_ZoomOut.Name = "bbtn_ZoomOut";
            // 
            // bbtn_RotateLeft
            // 
            this.bbtn_RotateLeft.Caption = "Rotate Left";
            this.bbtn_RotateLeft.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_RotateLeft.Hint = "Rotate Left";
            this.bbtn_RotateLeft.Id = 13;
            this.bbtn_RotateLeft.ImageIndex = 6;
            this.bbtn_RotateLeft.Name = "bbtn_RotateLeft";
            // 
            // bbtn_Fit
            // 
            this.bbtn_Fit.Caption = "Fit";
            this.bbtn_Fit.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bbtn_Fit.Hint = "Fit";
            this.bbtn_Fit.Id = 12;
            this.bbtn_Fit.ImageIndex = 5;
            this.bbtn_Fit.Name = "bbtn_Fit";
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AllowFocused = false;
            this.repositoryItemSpinEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemSpinEdit1.MaxLength = 3;
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Location = new System.Drawing.Point(0, 0);
            this.barDockControl3.Size = new System.Drawing.Size(0, 0);
            // 
            // bei_RotAngle
            // 
            this.bei_RotAngle.Caption = "Angle";
            this.bei_RotAngle.CategoryGuid = new System.Guid("5b29ad8c-07d1-4507-8c58-ddc690942b88");
            this.bei_RotAngle.Edit = this.repositoryItemSpinEdit1;
            this.bei_RotAngle.EditValue = "90";
            this.bei_RotAngle.Id = 19;
            this.bei_RotAngle.Name = "bei_RotAngle";
            this.bei_RotAngle.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Location = new System.Drawing.Point(0, 0);
            this.barDockControl4.Size = new System.Drawing.Size(0, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Location = new System.Drawing.Point(0, 0);
            this.barDockControl2.Size = new System.Drawing.Size(0, 0);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AllowFocused = false;
            this.repositoryItemTextEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemTextEdit1.MaxLength = 3;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(0, 0);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Save && Close";
            this.barButtonItem1.Id = -1;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // frm_Index
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(931, 479);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frm_Index";
            this.Text = "Index";
            this.Load += new System.EventHandler(this.frm_Index_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ils_doc)).EndInit();
            this.pnl_Index.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnl_Folder.ResumeLayout(false);
            this.pnl_FolderFooter.ResumeLayout(false);
            this.pnl_TreeView.ResumeLayout(false);
            this.pnl_ShowFolders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chk_ExpandAllFolders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_ShowAllFolders.Properties)).EndInit();
            this.pnl_Dialog.ResumeLayout(false);
            this.pnl_Hide.ResumeLayout(false);
            this.pnl_Hide.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_Interests)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Weighting.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Stage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Campaign.Properties)).EndInit();
            this.pnl_body.ResumeLayout(false);
            this.pnl_body.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdg_Indexon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AssnToStaff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_ContactProspect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Published.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Year.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Client.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Supplier.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Contact.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_CommStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_CallType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Priority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_TimeIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_DateIn.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_DateIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Desc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Job.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Staff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
