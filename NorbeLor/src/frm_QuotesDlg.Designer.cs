namespace NorbeLor
{
    partial class frm_QuotesDlg
    {

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_Accepted = new System.Windows.Forms.Label();
            this.btn_Cancel = new Relate.Controls.RelateButton();
            this.cmb_Job = new Relate.Controls.RelateLookUpCombo();
            this.lbl_Job = new Relate.Controls.RelateLabel();
            this.cmb_Client = new Relate.Controls.RelateLookUpCombo();
            this.lbl_Client = new Relate.Controls.RelateLabel();
            this.txt_Narrative = new Relate.Controls.RelateMemoEdit();
            this.txt_NetAmount = new Relate.Controls.RelateFloatEdit();
            this.txt_RefNo = new Relate.Controls.RelateTextEdit();
            this.cmb_Date = new Relate.Controls.RelateDateEdit();
            this.lbl_Amount = new System.Windows.Forms.Label();
            this.lbl_RefNo = new System.Windows.Forms.Label();
            this.lbl_Date = new System.Windows.Forms.Label();
            this.lbl_Status = new Relate.Controls.RelateLabel();
            this.cmb_StartDate = new Relate.Controls.RelateDateEdit();
            this.lbl_StartDate = new System.Windows.Forms.Label();
            this.cmb_EndDate = new Relate.Controls.RelateDateEdit();
            this.lbl_EndDate = new System.Windows.Forms.Label();
            this.lvw_Attachments = new System.Windows.Forms.ListView();
            this.ils_attachment = new System.Windows.Forms.ImageList(this.components);
            this.lbl_Attachments = new Relate.Controls.RelateLabel();
            this.opendlg_Attachment = new System.Windows.Forms.OpenFileDialog();
            this.lbl_BillNo = new Relate.Controls.RelateLabel();
            this.txt_BillNo = new Relate.Controls.RelateMemoEdit();
            this.Tt_Attachment = new System.Windows.Forms.ToolTip(this.components);
            this.persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.cmb_Status = new Relate.Controls.RelateComboBox();
            this.txt_LastYrFee = new Relate.Controls.RelateFloatEdit();
            this.lbl_lastYrFee = new System.Windows.Forms.Label();
            this.lbl_Desc = new Relate.Controls.RelateLabel();
            this.lbl_Notes = new Relate.Controls.RelateLabel();
            this.chk_Accepted = new DevExpress.XtraEditors.CheckEdit();
            this.chk_EngagementLetterAccepted = new DevExpress.XtraEditors.CheckEdit();
            this.lbl_EngagementLetterAccepted = new System.Windows.Forms.Label();
            this.lbl_Staff = new Relate.Controls.RelateLabel();
            this.cmb_Staff = new Relate.Controls.RelateLookUpCombo();
            this.txt_Desc = new Relate.Controls.RelateMemoEdit();
            this.cmb_AMLChecked = new Relate.Controls.RelateLookUpCombo();
            this.cmb_AMLDate = new Relate.Controls.RelateDateEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Job.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Client.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Narrative.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_NetAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_RefNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Date.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Date.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_StartDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_StartDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_BillNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Status.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_LastYrFee.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Accepted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_EngagementLetterAccepted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Staff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Desc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AMLChecked.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AMLDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AMLDate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Accepted
            // 
            this.lbl_Accepted.AutoSize = true;
            this.lbl_Accepted.Location = new System.Drawing.Point(13, 130);
            this.lbl_Accepted.Name = "lbl_Accepted";
            this.lbl_Accepted.Size = new System.Drawing.Size(85, 13);
            this.lbl_Accepted.TabIndex = 171;
            this.lbl_Accepted.Text = "Quote Accepted";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(728, 363);
            this.btn_Cancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
            this.btn_Cancel.TabIndex = 16;
            this.btn_Cancel.Text = "&OK";
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // cmb_Job
            // 
            this.cmb_Job.EnterMoveNextControl = true;
            this.cmb_Job.ItemHeight = 20;
            this.cmb_Job.Location = new System.Drawing.Point(127, 78);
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
            this.cmb_Job.ReadOnly = true;
            this.cmb_Job.Size = new System.Drawing.Size(326, 19);
            this.cmb_Job.TabIndex = 3;
            this.cmb_Job.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
            // 
            // lbl_Job
            // 
            this.lbl_Job.AutoSize = true;
            this.lbl_Job.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Job.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Job.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Job.Location = new System.Drawing.Point(12, 81);
            this.lbl_Job.Name = "lbl_Job";
            this.lbl_Job.ReadOnly = true;
            this.lbl_Job.Size = new System.Drawing.Size(24, 13);
            this.lbl_Job.TabIndex = 168;
            this.lbl_Job.Text = "Job";
            this.lbl_Job.Click += new System.EventHandler(this.lbl_Job_Click);
            // 
            // cmb_Client
            // 
            this.cmb_Client.EnterMoveNextControl = true;
            this.cmb_Client.ItemHeight = 20;
            this.cmb_Client.Location = new System.Drawing.Point(127, 55);
            this.cmb_Client.MaxLength = 0;
            this.cmb_Client.MustBeValid = true;
            this.cmb_Client.Name = "cmb_Client";
            this.cmb_Client.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Client.Properties.Appearance.Options.UseFont = true;
            this.cmb_Client.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Client.Properties.DropDownRows = 20;
            this.cmb_Client.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Client.Properties.NullText = "";
            this.cmb_Client.Properties.ReadOnly = true;
            this.cmb_Client.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_Client.ReadOnly = true;
            this.cmb_Client.Size = new System.Drawing.Size(326, 19);
            this.cmb_Client.TabIndex = 2;
            this.cmb_Client.EditValueChanged += new System.EventHandler(this.cmb_Client_EditValueChanged);
            // 
            // lbl_Client
            // 
            this.lbl_Client.AutoSize = true;
            this.lbl_Client.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Client.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Client.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Client.Location = new System.Drawing.Point(12, 58);
            this.lbl_Client.Name = "lbl_Client";
            this.lbl_Client.ReadOnly = true;
            this.lbl_Client.Size = new System.Drawing.Size(34, 13);
            this.lbl_Client.TabIndex = 167;
            this.lbl_Client.Text = "Client";
            this.lbl_Client.Click += new System.EventHandler(this.lbl_Client_Click);
            // 
            // txt_Narrative
            // 
            this.txt_Narrative.EditValue = "";
            this.txt_Narrative.Location = new System.Drawing.Point(476, 264);
            this.txt_Narrative.MaxLength = 255;
            this.txt_Narrative.Name = "txt_Narrative";
            this.txt_Narrative.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Narrative.Properties.MaxLength = 255;
            this.txt_Narrative.Properties.ReadOnly = true;
            this.txt_Narrative.ReadOnly = true;
            this.txt_Narrative.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_Narrative.Size = new System.Drawing.Size(326, 93);
            this.txt_Narrative.TabIndex = 14;
            this.txt_Narrative.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
            // 
            // txt_NetAmount
            // 
            this.txt_NetAmount.AllowNegative = true;
            this.txt_NetAmount.dblValue = 0;
            this.txt_NetAmount.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txt_NetAmount.EnterMoveNextControl = true;
            this.txt_NetAmount.Location = new System.Drawing.Point(126, 207);
            this.txt_NetAmount.MaxLength = 11;
            this.txt_NetAmount.MaxValue = 0;
            this.txt_NetAmount.MinValue = 0;
            this.txt_NetAmount.Name = "txt_NetAmount";
            this.txt_NetAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null)))});
            this.txt_NetAmount.Properties.DisplayFormat.FormatString = "{###,###,###,###,##0.00}";
            this.txt_NetAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_NetAmount.Properties.EditFormat.FormatString = "{###,###,###,###,##0.00}";
            this.txt_NetAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_NetAmount.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_NetAmount.Properties.Mask.EditMask = "###,###,###,###,##0.00";

            this.txt_NetAmount.Properties.Mask.ShowPlaceHolders = false;
            this.txt_NetAmount.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txt_NetAmount.Properties.MaxLength = 11;
            this.txt_NetAmount.Properties.NullText = "0.00";
            this.txt_NetAmount.Properties.ReadOnly = true;
            this.txt_NetAmount.ReadOnly = true;
            this.txt_NetAmount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txt_NetAmount.Size = new System.Drawing.Size(122, 20);
            this.txt_NetAmount.TabIndex = 6;
            // 
            // txt_RefNo
            // 
            this.txt_RefNo.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_RefNo.EditValue = "";
            this.txt_RefNo.EnterMoveNextControl = true;
            this.txt_RefNo.Location = new System.Drawing.Point(127, 31);
            this.txt_RefNo.MaxLength = 50;
            this.txt_RefNo.Name = "txt_RefNo";
            this.txt_RefNo.PasswordChar = '\0';
            this.txt_RefNo.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_RefNo.Properties.MaxLength = 50;
            this.txt_RefNo.Properties.ReadOnly = true;
            this.txt_RefNo.ReadOnly = true;
            this.txt_RefNo.Size = new System.Drawing.Size(122, 20);
            this.txt_RefNo.TabIndex = 1;
            this.txt_RefNo.TabStop = false;
            this.txt_RefNo.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
            // 
            // cmb_Date
            // 
            this.cmb_Date.Date = new System.DateTime(0L);
            this.cmb_Date.EditValue = null;
            this.cmb_Date.EnterMoveNextControl = true;
            this.cmb_Date.Location = new System.Drawing.Point(127, 8);
            this.cmb_Date.Name = "cmb_Date";
            this.cmb_Date.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Date.Properties.Appearance.Options.UseFont = true;
            this.cmb_Date.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Date.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.cmb_Date.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_Date.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            this.cmb_Date.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_Date.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;

            this.cmb_Date.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
            this.cmb_Date.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.cmb_Date.Properties.Mask.PlaceHolder = ' ';
            this.cmb_Date.Properties.NullText = " ";
            this.cmb_Date.Properties.ReadOnly = true;
            this.cmb_Date.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmb_Date.ReadOnly = true;
            this.cmb_Date.Size = new System.Drawing.Size(122, 19);
            this.cmb_Date.TabIndex = 0;
            this.cmb_Date.TextChanged += new System.EventHandler(this.cmb_Date_TextChanged);
            // 
            // lbl_Amount
            // 
            this.lbl_Amount.AutoSize = true;
            this.lbl_Amount.Location = new System.Drawing.Point(12, 211);
            this.lbl_Amount.Name = "lbl_Amount";
            this.lbl_Amount.Size = new System.Drawing.Size(44, 13);
            this.lbl_Amount.TabIndex = 166;
            this.lbl_Amount.Text = "Amount";
            // 
            // lbl_RefNo
            // 
            this.lbl_RefNo.AutoSize = true;
            this.lbl_RefNo.Location = new System.Drawing.Point(12, 35);
            this.lbl_RefNo.Name = "lbl_RefNo";
            this.lbl_RefNo.Size = new System.Drawing.Size(44, 13);
            this.lbl_RefNo.TabIndex = 165;
            this.lbl_RefNo.Text = "Ref No.";
            // 
            // lbl_Date
            // 
            this.lbl_Date.AutoSize = true;
            this.lbl_Date.Location = new System.Drawing.Point(12, 11);
            this.lbl_Date.Name = "lbl_Date";
            this.lbl_Date.Size = new System.Drawing.Size(30, 13);
            this.lbl_Date.TabIndex = 163;
            this.lbl_Date.Text = "Date";
            // 
            // lbl_Status
            // 
            this.lbl_Status.AutoSize = true;
            this.lbl_Status.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Status.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Status.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Status.Location = new System.Drawing.Point(12, 105);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.ReadOnly = true;
            this.lbl_Status.Size = new System.Drawing.Size(38, 13);
            this.lbl_Status.TabIndex = 173;
            this.lbl_Status.Text = "Status";
            this.lbl_Status.Click += new System.EventHandler(this.lbl_Status_Click);
            // 
            // cmb_StartDate
            // 
            this.cmb_StartDate.Date = new System.DateTime(0L);
            this.cmb_StartDate.EditValue = null;
            this.cmb_StartDate.EnterMoveNextControl = true;
            this.cmb_StartDate.Location = new System.Drawing.Point(126, 340);
            this.cmb_StartDate.Name = "cmb_StartDate";
            this.cmb_StartDate.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_StartDate.Properties.Appearance.Options.UseFont = true;
            this.cmb_StartDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_StartDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.cmb_StartDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_StartDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            this.cmb_StartDate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_StartDate.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;

            this.cmb_StartDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
            this.cmb_StartDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.cmb_StartDate.Properties.Mask.PlaceHolder = ' ';
            this.cmb_StartDate.Properties.NullText = " ";
            this.cmb_StartDate.Properties.ReadOnly = true;
            this.cmb_StartDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmb_StartDate.ReadOnly = true;
            this.cmb_StartDate.Size = new System.Drawing.Size(122, 19);
            this.cmb_StartDate.TabIndex = 10;
            this.cmb_StartDate.TextChanged += new System.EventHandler(this.cmb_Date_TextChanged);
            // 
            // lbl_StartDate
            // 
            this.lbl_StartDate.AutoSize = true;
            this.lbl_StartDate.Location = new System.Drawing.Point(11, 346);
            this.lbl_StartDate.Name = "lbl_StartDate";
            this.lbl_StartDate.Size = new System.Drawing.Size(57, 13);
            this.lbl_StartDate.TabIndex = 175;
            this.lbl_StartDate.Text = "Start Date";
            // 
            // cmb_EndDate
            // 
            this.cmb_EndDate.Date = new System.DateTime(0L);
            this.cmb_EndDate.EditValue = null;
            this.cmb_EndDate.EnterMoveNextControl = true;
            this.cmb_EndDate.Location = new System.Drawing.Point(126, 365);
            this.cmb_EndDate.Name = "cmb_EndDate";
            this.cmb_EndDate.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_EndDate.Properties.Appearance.Options.UseFont = true;
            this.cmb_EndDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_EndDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.cmb_EndDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_EndDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            this.cmb_EndDate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_EndDate.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;

            this.cmb_EndDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
            this.cmb_EndDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.cmb_EndDate.Properties.Mask.PlaceHolder = ' ';
            this.cmb_EndDate.Properties.NullText = " ";
            this.cmb_EndDate.Properties.ReadOnly = true;
            this.cmb_EndDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmb_EndDate.ReadOnly = true;
            this.cmb_EndDate.Size = new System.Drawing.Size(122, 19);
            this.cmb_EndDate.TabIndex = 11;
            this.cmb_EndDate.TextChanged += new System.EventHandler(this.cmb_Date_TextChanged);
            // 
            // lbl_EndDate
            // 
            this.lbl_EndDate.AutoSize = true;
            this.lbl_EndDate.Location = new System.Drawing.Point(11, 368);
            this.lbl_EndDate.Name = "lbl_EndDate";
            this.lbl_EndDate.Size = new System.Drawing.Size(51, 13);
            this.lbl_EndDate.TabIndex = 177;
            this.lbl_EndDate.Text = "End Date";
            // 
            // lvw_Attachments
            // 
            this.lvw_Attachments.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
            this.lvw_Attachments.LargeImageList = this.ils_attachment;
            this.lvw_Attachments.Location = new System.Drawing.Point(476, 138);
            this.lvw_Attachments.Name = "lvw_Attachments";
            this.lvw_Attachments.Size = new System.Drawing.Size(326, 93);
            this.lvw_Attachments.SmallImageList = this.ils_attachment;
            this.lvw_Attachments.TabIndex = 13;
            this.lvw_Attachments.UseCompatibleStateImageBehavior = false;
            this.lvw_Attachments.View = System.Windows.Forms.View.List;
            this.lvw_Attachments.SelectedIndexChanged += new System.EventHandler(this.lvw_Attachments_SelectedIndexChanged);
            this.lvw_Attachments.DoubleClick += new System.EventHandler(this.lvw_Attachments_DoubleClick);
            this.lvw_Attachments.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvw_Attachments_DragDrop);
            this.lvw_Attachments.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvw_Attachments_DragEnter);
            this.lvw_Attachments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvw_Attachments_KeyDown);
            // 
            // ils_attachment
            // 
            this.ils_attachment.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ils_attachment.ImageSize = new System.Drawing.Size(16, 16);
            this.ils_attachment.TransparentColor = System.Drawing.Color.White;
            // 
            // lbl_Attachments
            // 
            this.lbl_Attachments.AutoSize = true;
            this.lbl_Attachments.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Attachments.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Attachments.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Attachments.Location = new System.Drawing.Point(473, 122);
            this.lbl_Attachments.Name = "lbl_Attachments";
            this.lbl_Attachments.ReadOnly = true;
            this.lbl_Attachments.Size = new System.Drawing.Size(68, 13);
            this.lbl_Attachments.TabIndex = 181;
            this.lbl_Attachments.Text = "Attachments";
            this.lbl_Attachments.Click += new System.EventHandler(this.lbl_Attachments_Click);
            // 
            // lbl_BillNo
            // 
            this.lbl_BillNo.AutoSize = true;
            this.lbl_BillNo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_BillNo.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_BillNo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_BillNo.Location = new System.Drawing.Point(12, 246);
            this.lbl_BillNo.Name = "lbl_BillNo";
            this.lbl_BillNo.ReadOnly = true;
            this.lbl_BillNo.Size = new System.Drawing.Size(35, 13);
            this.lbl_BillNo.TabIndex = 184;
            this.lbl_BillNo.Text = "Bill No";
            this.lbl_BillNo.Click += new System.EventHandler(this.lbl_BillNo_Click);
            // 
            // txt_BillNo
            // 
            this.txt_BillNo.EditValue = "";
            this.txt_BillNo.Location = new System.Drawing.Point(127, 233);
            this.txt_BillNo.MaxLength = 255;
            this.txt_BillNo.Name = "txt_BillNo";
            this.txt_BillNo.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
            this.txt_BillNo.Properties.Appearance.Options.UseBackColor = true;
            this.txt_BillNo.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_BillNo.Properties.MaxLength = 255;
            this.txt_BillNo.Properties.ReadOnly = true;
            this.txt_BillNo.ReadOnly = true;
            this.txt_BillNo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_BillNo.Size = new System.Drawing.Size(326, 47);
            this.txt_BillNo.TabIndex = 5;
            this.txt_BillNo.TabStop = false;
            this.txt_BillNo.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
            // 
            // persistentRepository1
            // 
            this.persistentRepository1.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AllowFocused = false;
            this.repositoryItemCheckEdit1.Appearance.Options.UseTextOptions = true;
            this.repositoryItemCheckEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemCheckEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            // 
            // cmb_Status
            // 
            this.cmb_Status.EnterMoveNextControl = true;
            this.cmb_Status.ItemHeight = 7;
            this.cmb_Status.Location = new System.Drawing.Point(127, 103);
            this.cmb_Status.MaxLength = 20;
            this.cmb_Status.MustBeValid = true;
            this.cmb_Status.Name = "cmb_Status";
            this.cmb_Status.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Status.Properties.Appearance.Options.UseFont = true;
            this.cmb_Status.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Status.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Status.Properties.MaxLength = 20;
            this.cmb_Status.Properties.ReadOnly = true;
            this.cmb_Status.ReadOnly = true;
            this.cmb_Status.Size = new System.Drawing.Size(164, 19);
            this.cmb_Status.Sorted = false;
            this.cmb_Status.TabIndex = 4;
            this.cmb_Status.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
            // 
            // txt_LastYrFee
            // 
            this.txt_LastYrFee.AllowNegative = true;
            this.txt_LastYrFee.dblValue = 0;
            this.txt_LastYrFee.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txt_LastYrFee.EnterMoveNextControl = true;
            this.txt_LastYrFee.Location = new System.Drawing.Point(126, 288);
            this.txt_LastYrFee.MaxLength = 11;
            this.txt_LastYrFee.MaxValue = 0;
            this.txt_LastYrFee.MinValue = 0;
            this.txt_LastYrFee.Name = "txt_LastYrFee";
            this.txt_LastYrFee.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null))),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, ((System.Drawing.Image)(null)))});
            this.txt_LastYrFee.Properties.DisplayFormat.FormatString = "{###,###,###,###,##0.00}";
            this.txt_LastYrFee.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_LastYrFee.Properties.EditFormat.FormatString = "{###,###,###,###,##0.00}";
            this.txt_LastYrFee.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_LastYrFee.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;

            this.txt_LastYrFee.Properties.Mask.EditMask = "###,###,###,###,##0.00";

            this.txt_LastYrFee.Properties.Mask.ShowPlaceHolders = false;
            this.txt_LastYrFee.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txt_LastYrFee.Properties.MaxLength = 11;
            this.txt_LastYrFee.Properties.NullText = "0.00";
            this.txt_LastYrFee.Properties.ReadOnly = true;
            this.txt_LastYrFee.ReadOnly = true;
            this.txt_LastYrFee.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txt_LastYrFee.Size = new System.Drawing.Size(122, 20);
            this.txt_LastYrFee.TabIndex = 8;
            // 
            // lbl_lastYrFee
            // 
            this.lbl_lastYrFee.AutoSize = true;
            this.lbl_lastYrFee.Location = new System.Drawing.Point(11, 292);
            this.lbl_lastYrFee.Name = "lbl_lastYrFee";
            this.lbl_lastYrFee.Size = new System.Drawing.Size(73, 13);
            this.lbl_lastYrFee.TabIndex = 188;
            this.lbl_lastYrFee.Text = "Last Year Fee";
            // 
            // lbl_Desc
            // 
            this.lbl_Desc.AutoSize = true;
            this.lbl_Desc.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Desc.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Desc.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Desc.Location = new System.Drawing.Point(473, 9);
            this.lbl_Desc.Name = "lbl_Desc";
            this.lbl_Desc.ReadOnly = true;
            this.lbl_Desc.Size = new System.Drawing.Size(60, 13);
            this.lbl_Desc.TabIndex = 191;
            this.lbl_Desc.Text = "Description";
            this.lbl_Desc.Click += new System.EventHandler(this.lbl_Desc_Click);
            // 
            // lbl_Notes
            // 
            this.lbl_Notes.AutoSize = true;
            this.lbl_Notes.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Notes.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Notes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Notes.Location = new System.Drawing.Point(473, 242);
            this.lbl_Notes.Name = "lbl_Notes";
            this.lbl_Notes.ReadOnly = true;
            this.lbl_Notes.Size = new System.Drawing.Size(35, 13);
            this.lbl_Notes.TabIndex = 192;
            this.lbl_Notes.Text = "Notes";
            this.lbl_Notes.Click += new System.EventHandler(this.lbl_Notes_Click);
            // 
            // chk_Accepted
            // 
            this.chk_Accepted.Enabled = false;
            this.chk_Accepted.Location = new System.Drawing.Point(124, 128);
            this.chk_Accepted.Name = "chk_Accepted";
            this.chk_Accepted.Properties.Caption = "";
            this.chk_Accepted.Size = new System.Drawing.Size(75, 19);
            this.chk_Accepted.TabIndex = 9;
            this.chk_Accepted.CheckedChanged += new System.EventHandler(this.chk_Accepted_CheckedChanged);
            // 
            // chk_EngagementLetterAccepted
            // 
            this.chk_EngagementLetterAccepted.Enabled = false;
            this.chk_EngagementLetterAccepted.Location = new System.Drawing.Point(328, 127);
            this.chk_EngagementLetterAccepted.Name = "chk_EngagementLetterAccepted";
            this.chk_EngagementLetterAccepted.Properties.Caption = "";
            this.chk_EngagementLetterAccepted.Size = new System.Drawing.Size(75, 19);
            this.chk_EngagementLetterAccepted.TabIndex = 197;
            // 
            // lbl_EngagementLetterAccepted
            // 
            this.lbl_EngagementLetterAccepted.AutoSize = true;
            this.lbl_EngagementLetterAccepted.Location = new System.Drawing.Point(165, 131);
            this.lbl_EngagementLetterAccepted.Name = "lbl_EngagementLetterAccepted";
            this.lbl_EngagementLetterAccepted.Size = new System.Drawing.Size(147, 13);
            this.lbl_EngagementLetterAccepted.TabIndex = 198;
            this.lbl_EngagementLetterAccepted.Text = "Engagement Letter Accepted";
            // 
            // lbl_Staff
            // 
            this.lbl_Staff.AutoSize = true;
            this.lbl_Staff.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Staff.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lbl_Staff.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Staff.Location = new System.Drawing.Point(12, 319);
            this.lbl_Staff.Name = "lbl_Staff";
            this.lbl_Staff.ReadOnly = true;
            this.lbl_Staff.Size = new System.Drawing.Size(61, 13);
            this.lbl_Staff.TabIndex = 200;
            this.lbl_Staff.Text = "Created By";
            // 
            // cmb_Staff
            // 
            this.cmb_Staff.EnterMoveNextControl = true;
            this.cmb_Staff.ItemHeight = 7;
            this.cmb_Staff.Location = new System.Drawing.Point(126, 313);
            this.cmb_Staff.MaxLength = 0;
            this.cmb_Staff.MustBeValid = true;
            this.cmb_Staff.Name = "cmb_Staff";
            this.cmb_Staff.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Staff.Properties.Appearance.Options.UseFont = true;
            this.cmb_Staff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Staff.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_Staff.Properties.NullText = "";
            this.cmb_Staff.Properties.ReadOnly = true;
            this.cmb_Staff.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_Staff.ReadOnly = true;
            this.cmb_Staff.Size = new System.Drawing.Size(326, 19);
            this.cmb_Staff.TabIndex = 199;
            // 
            // txt_Desc
            // 
            this.txt_Desc.EditValue = "";
            this.txt_Desc.Location = new System.Drawing.Point(476, 26);
            this.txt_Desc.MaxLength = 255;
            this.txt_Desc.Name = "txt_Desc";
            this.txt_Desc.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Desc.Properties.MaxLength = 255;
            this.txt_Desc.Properties.ReadOnly = true;
            this.txt_Desc.ReadOnly = true;
            this.txt_Desc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_Desc.Size = new System.Drawing.Size(326, 92);
            this.txt_Desc.TabIndex = 201;
            // 
            // cmb_AMLChecked
            // 
            this.cmb_AMLChecked.EnterMoveNextControl = true;
            this.cmb_AMLChecked.ItemHeight = 7;

            this.cmb_AMLChecked.Location = new System.Drawing.Point(126, 182);
            this.cmb_AMLChecked.MaxLength = 0;
            this.cmb_AMLChecked.MustBeValid = true;

            this.cmb_AMLChecked.Name = "cmb_AMLChecked";
            this.cmb_AMLChecked.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_AMLChecked.Properties.Appearance.Options.UseFont = true;
            this.cmb_AMLChecked.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_AMLChecked.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_AMLChecked.Properties.NullText = "";
            this.cmb_AMLChecked.Properties.ReadOnly = true;
            this.cmb_AMLChecked.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cmb_AMLChecked.ReadOnly = true;
            this.cmb_AMLChecked.Size = new System.Drawing.Size(326, 19);
            this.cmb_AMLChecked.TabIndex = 210;
            // 
            // cmb_AMLDate
            // 
            this.cmb_AMLDate.Date = new System.DateTime(0L);
            this.cmb_AMLDate.EditValue = null;
            this.cmb_AMLDate.EnterMoveNextControl = true;

            this.cmb_AMLDate.Location = new System.Drawing.Point(126, 155);
            this.cmb_AMLDate.Name = "cmb_AMLDate";
            this.cmb_AMLDate.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_AMLDate.Properties.Appearance.Options.UseFont = true;
            this.cmb_AMLDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_AMLDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.cmb_AMLDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_AMLDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            this.cmb_AMLDate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.cmb_AMLDate.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;

            this.cmb_AMLDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
            this.cmb_AMLDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.cmb_AMLDate.Properties.Mask.PlaceHolder = ' ';
            this.cmb_AMLDate.Properties.NullText = " ";
            this.cmb_AMLDate.Properties.ReadOnly = true;
            this.cmb_AMLDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmb_AMLDate.ReadOnly = true;
            this.cmb_AMLDate.Size = new System.Drawing.Size(122, 19);
            this.cmb_AMLDate.TabIndex = 207;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 185);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 208;
            this.label3.Text = "AML Checked";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 158);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 13);
            this.label4.TabIndex = 209;
            this.label4.Text = "AML Date";
            // 
            // frm_QuotesDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(815, 394);
            this.Controls.Add(this.cmb_AMLChecked);
            this.Controls.Add(this.cmb_AMLDate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt_Desc);
            this.Controls.Add(this.lbl_Staff);
            this.Controls.Add(this.cmb_Staff);
            this.Controls.Add(this.chk_EngagementLetterAccepted);
            this.Controls.Add(this.lbl_EngagementLetterAccepted);
            this.Controls.Add(this.chk_Accepted);
            this.Controls.Add(this.lbl_Notes);
            this.Controls.Add(this.lbl_Desc);
            this.Controls.Add(this.txt_LastYrFee);
            this.Controls.Add(this.lbl_lastYrFee);
            this.Controls.Add(this.cmb_Status);
            this.Controls.Add(this.txt_BillNo);
            this.Controls.Add(this.lbl_BillNo);
            this.Controls.Add(this.lbl_Attachments);
            this.Controls.Add(this.lvw_Attachments);
            this.Controls.Add(this.cmb_EndDate);
            this.Controls.Add(this.lbl_EndDate);
            this.Controls.Add(this.cmb_StartDate);
            this.Controls.Add(this.lbl_StartDate);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.lbl_Accepted);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.cmb_Job);
            this.Controls.Add(this.lbl_Job);
            this.Controls.Add(this.cmb_Client);
            this.Controls.Add(this.lbl_Client);
            this.Controls.Add(this.txt_Narrative);
            this.Controls.Add(this.txt_NetAmount);
            this.Controls.Add(this.txt_RefNo);
            this.Controls.Add(this.cmb_Date);
            this.Controls.Add(this.lbl_Amount);
            this.Controls.Add(this.lbl_RefNo);
            this.Controls.Add(this.lbl_Date);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(831, 432);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(831, 432);
            this.Name = "frm_QuotesDlg";
            this.Text = "Quotes";
            this.Load += new System.EventHandler(this.frm_QuotesDlg_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_QuotesDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Job.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Client.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Narrative.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_NetAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_RefNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Date.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Date.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_StartDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_StartDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_EndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_BillNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Status.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_LastYrFee.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Accepted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_EngagementLetterAccepted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Staff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Desc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AMLChecked.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AMLDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_AMLDate.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbl_Accepted;
        private Relate.Controls.RelateButton btn_Cancel;
        private Relate.Controls.RelateLookUpCombo cmb_Job;
        private Relate.Controls.RelateLabel lbl_Job;
        private Relate.Controls.RelateLookUpCombo cmb_Client;
        private Relate.Controls.RelateLabel lbl_Client;
        private Relate.Controls.RelateMemoEdit txt_Narrative;
        private Relate.Controls.RelateFloatEdit txt_NetAmount;
        private Relate.Controls.RelateTextEdit txt_RefNo;
        private Relate.Controls.RelateDateEdit cmb_Date;
        private System.Windows.Forms.Label lbl_Amount;
        private System.Windows.Forms.Label lbl_RefNo;
        private Relate.Controls.RelateLabel lbl_Status;
        private Relate.Controls.RelateDateEdit cmb_StartDate;
        private System.Windows.Forms.Label lbl_StartDate;
        private Relate.Controls.RelateDateEdit cmb_EndDate;
        private System.Windows.Forms.Label lbl_EndDate;
        private System.Windows.Forms.ListView lvw_Attachments;
        private Relate.Controls.RelateLabel lbl_Attachments;
        private System.Windows.Forms.ImageList ils_attachment;
        private System.Windows.Forms.OpenFileDialog opendlg_Attachment;
        private Relate.Controls.RelateLabel lbl_BillNo;
        public Relate.Controls.RelateMemoEdit txt_BillNo;
        private System.Windows.Forms.Label lbl_Date;
        private System.Windows.Forms.ToolTip Tt_Attachment;
        private System.Windows.Forms.DialogResult DlgResult;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private Relate.Controls.RelateComboBox cmb_Status;
        private Relate.Controls.RelateFloatEdit txt_LastYrFee;
        private System.Windows.Forms.Label lbl_lastYrFee;
        private Relate.Controls.RelateLabel lbl_Desc;
        private Relate.Controls.RelateLabel lbl_Notes;
        private DevExpress.XtraEditors.CheckEdit chk_Accepted;
        private DevExpress.XtraEditors.CheckEdit chk_EngagementLetterAccepted;
        private System.Windows.Forms.Label lbl_EngagementLetterAccepted;
        private Relate.Controls.RelateLabel lbl_Staff;
        private Relate.Controls.RelateLookUpCombo cmb_Staff;
        private System.ComponentModel.IContainer components = null;
        private int intTranID = 0;
        private int intClient = 0;
        private int intJob = 0;
        private int intClientID = 0;
        private int intJobID = 0;
        private bool boolChanged = false;
        private bool boolLookup = false;
        private string strJournalID = "";
        private string strMode = "";
        private int intQuoteID = 0;
        private bool boolBillChanged = false;
        private int intstaff = 0;
        private Relate.Controls.RelateMemoEdit txt_Desc;
        private string strDescription = "";
        private int intAMLChecked = 0;
        private Relate.Controls.RelateLookUpCombo cmb_AMLChecked;
        private Relate.Controls.RelateDateEdit cmb_AMLDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;


    }
}
