/*
 * Modal dialog that shows and edits a contact's phone, mobile, fax, Skype, e-mail, web and two
 * free-text values. A caller fills it with a SetControlValues overload, shows it, and reads the
 * public text boxes back; OK and Cancel close it through their DialogResult values. Clicking the
 * underlined Phone, Mobile or Fax label opens frmCheckPhoneDlg seeded with that field's trimmed
 * text and copies the checked number back only on OK. boolReadOnly is read at each label click and
 * makes those sub-dialogs view-only.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Relate.Collection
{
	/// <summary>
	/// Summary description for frmPhoneDlg.
	/// </summary>
	public class frmPhoneDlg : System.Windows.Forms.Form
	{
		public Relate.Controls.RelateButton btnOk;
		public Relate.Controls.RelateButton btnCancel;
		public Relate.Controls.RelateTextEdit txtPhone2;
		public Relate.Controls.RelateLabel lblFax;
		public Relate.Controls.RelateTextEdit txtPhone1;
		public Relate.Controls.RelateTextEdit txtFax;
		public Relate.Controls.RelateLabel lblPhone1;
		public Relate.Controls.RelateLabel lblPhone2;
		public Relate.Controls.RelateLabel lblMobile;
		public Relate.Controls.RelateTextEdit txtMobile1;
		public Relate.Controls.RelateTextEdit txtMobile2;
		public Relate.Controls.RelateTextEdit txtEmail1;
		public Relate.Controls.RelateTextEdit txtWeb;
		public Relate.Controls.RelateTextEdit txtEmail2;
		public Relate.Controls.RelateTextEdit txtOther1;
		private System.Windows.Forms.Label lblOther1;
		private System.Windows.Forms.Label lblOther2;
		public Relate.Controls.RelateTextEdit txtOther2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public Relate.Controls.RelateLabel lbl_Mobile2;
		public System.Windows.Forms.Label lblEmail1;
		public System.Windows.Forms.Label lblEmail2;
		public System.Windows.Forms.Label lblWeb;


		/// <summary>
		/// Builds every control and wires the label clicks, web double-click and key handlers.
		/// </summary>
		public frmPhoneDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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
		
		#region Windows Form Designer generated code

		/// <summary>
		/// KeyPreview is true, so this runs before the focused control sees the key. Key codes are
		/// compared by their enum names as strings.
		/// </summary>
		private void frmPhoneDlg_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode.ToString() =="Down")
			{
				// Arguments are forward, tab-stop controls only, include nested controls, no wrap;
				// on the last control in tab order, Down leaves focus where it is.
				this.SelectNextControl(this.ActiveControl,true,true,true,false);
			}
			if (e.KeyCode.ToString() =="Up")
			{
				this.SelectNextControl(this.ActiveControl,false,true,true,false);
			}
			if (e.KeyCode.ToString() =="Escape")
			{
				// Closing a modal form this way reports DialogResult.Cancel to the caller, the
				// same as the Cancel button.
				this.Close();
			}

		}
		
		/// <summary>
		/// Opens the Check Phone Dialog
		/// </summary>
		public void OpenCheckPhoneDialogPhone1(object sender, EventArgs e)
		{
			// The number type string passed here ("Phone", "Mobile" or "Fax") is the only
			// difference among the phone and fax handlers apart from which fields are locked.
			Relate.Collection.frmCheckPhoneDlg fc = new Relate.Collection.frmCheckPhoneDlg(this.txtPhone1.Text.Trim(), "Phone");
			fc.txtCity.ReadOnly = this.boolReadOnly;
			fc.txtCountry.ReadOnly = this.boolReadOnly;	
			fc.txtExtension.ReadOnly = this.boolReadOnly;
			fc.txtLocal.ReadOnly = this.boolReadOnly;
			// In read-only mode OK moves into Cancel's slot and Cancel is hidden, leaving a single
			// button to close the sub-dialog.
			if (this.boolReadOnly)
			{
				fc.btnOk.Left = fc.btnCancel.Left;
				fc.btnCancel.Visible = false;
			}
			fc.ShowDialog();
			// Only an OK result overwrites the field; cancelling or closing leaves the existing
			// text unchanged.
			if (fc.DialogResult == DialogResult.OK)
			{
				this.txtPhone1.Text = fc.GetPhoneNumber().Trim();
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is released here.
			fc.Dispose();
		}
		

		/// <summary>
		/// Opens the Check Phone Dialog
		/// </summary>
		public void OpenCheckPhoneDialogPhone2(object sender, EventArgs e)
		{
			// Same flow as the Phone 1 handler, reading and writing txtPhone2.
			Relate.Collection.frmCheckPhoneDlg fc = new Relate.Collection.frmCheckPhoneDlg(this.txtPhone2.Text.Trim(), "Phone");
			fc.txtCity.ReadOnly = this.boolReadOnly;
			fc.txtCountry.ReadOnly = this.boolReadOnly;	
			fc.txtExtension.ReadOnly = this.boolReadOnly;
			fc.txtLocal.ReadOnly = this.boolReadOnly;
			if (this.boolReadOnly)
			{
				fc.btnOk.Left = fc.btnCancel.Left;
				fc.btnCancel.Visible = false;
			}
			fc.ShowDialog();
			if (fc.DialogResult == DialogResult.OK)
			{
				this.txtPhone2.Text = fc.GetPhoneNumber().Trim();
			}
			fc.Dispose();
		}
		
		/// <summary>
		/// Opens the Check Phone Dialog
		/// </summary>
		public void OpenCheckPhoneDialogMobile1(object sender, EventArgs e)
		{
			// For mobiles, city and extension are disabled whatever boolReadOnly says; only
			// country and local number follow the read-only flag.
			Relate.Collection.frmCheckPhoneDlg fc = new Relate.Collection.frmCheckPhoneDlg(this.txtMobile1.Text.Trim(), "Mobile");
			fc.txtCity.Enabled = false;
			fc.txtCountry.ReadOnly = this.boolReadOnly;	
			fc.txtLocal.ReadOnly = this.boolReadOnly;
			fc.txtExtension.Enabled = false;
			if (this.boolReadOnly)
			{
				fc.btnOk.Left = fc.btnCancel.Left;
				fc.btnCancel.Visible = false;
			}
			fc.ShowDialog();
			if (fc.DialogResult == DialogResult.OK)
			{
				this.txtMobile1.Text = fc.GetPhoneNumber().Trim();
			}
			fc.Dispose();
		}
		
		/// <summary>
		/// Opens the Check Phone Dialog
		/// </summary>
		public void OpenCheckPhoneDialogMobile2(object sender, EventArgs e)
		{
			// Same flow as the Mobile 1 handler, reading and writing txtMobile2.
			Relate.Collection.frmCheckPhoneDlg fc = new Relate.Collection.frmCheckPhoneDlg(this.txtMobile2.Text.Trim(), "Mobile");
			fc.txtCity.Enabled = false;
			fc.txtCountry.ReadOnly = this.boolReadOnly;	
			fc.txtLocal.ReadOnly = this.boolReadOnly;
			fc.txtExtension.Enabled = false;
			if (this.boolReadOnly)
			{
				fc.btnOk.Left = fc.btnCancel.Left;
				fc.btnCancel.Visible = false;
			}
			fc.ShowDialog();
			if (fc.DialogResult == DialogResult.OK)
			{
				this.txtMobile2.Text = fc.GetPhoneNumber().Trim();
			}
			fc.Dispose();
		}
		
		/// <summary>
		/// Same flow as the phone handlers with type "Fax"; all four parts follow boolReadOnly.
		/// </summary>
		public void OpenCheckPhoneDialogFax(object sender, EventArgs e)
		{
			Relate.Collection.frmCheckPhoneDlg fc = new Relate.Collection.frmCheckPhoneDlg(this.txtFax.Text.Trim(), "Fax");
			fc.txtCity.ReadOnly = this.boolReadOnly;
			fc.txtCountry.ReadOnly = this.boolReadOnly;	
			fc.txtExtension.ReadOnly = this.boolReadOnly;
			fc.txtLocal.ReadOnly = this.boolReadOnly;
			if (this.boolReadOnly)
			{
				fc.btnOk.Left = fc.btnCancel.Left;
				fc.btnCancel.Visible = false;
			}
			fc.ShowDialog();
			if (fc.DialogResult == DialogResult.OK)
			{
				this.txtFax.Text = fc.GetPhoneNumber().Trim();
			}
			fc.Dispose();
		}

		public Relate.Controls.RelateTextEdit txtSkypeID;
		public System.Windows.Forms.Label label1;
		#endregion

		private void frmPhoneDlg_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			
		}

		/// <summary>
		/// Hands the web text to the shell through Process.Start, so a URL opens in the default
		/// browser; any launch failure is swallowed.
		/// </summary>
		private void txtWeb_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				// Blank or whitespace-only text is skipped, but the untrimmed text is what gets
				// launched.
				if (this.txtWeb.Text.Trim().Length!=0)
					System.Diagnostics.Process.Start(this.txtWeb.Text);
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Ten-value overload; txtSkypeID is not touched and keeps whatever it held.
		/// </summary>
		public void SetControlValues(string strPhone1, string strPhone2, string strMobile1, string strMobile2, string strFax, string strEmail1, string strEmail2, string strWeb, string strOther1, string strOther2)
		{
			txtPhone1.Text   = strPhone1;
			txtPhone2.Text   = strPhone2;
			txtMobile1.Text  = strMobile1;
			txtMobile2.Text  = strMobile2;
			txtFax.Text      = strFax;
			txtEmail1.Text   = strEmail1;
			txtEmail2.Text   = strEmail2;
			txtWeb.Text      = strWeb;
			txtOther1.Text   = strOther1;
			txtOther2.Text   = strOther2;

			
			
		}
		/// <summary>
		/// Eleven-value overload; the Skype ID comes sixth, after fax and before the first e-mail,
		/// so argument order differs from the ten-value form.
		/// </summary>
		public void SetControlValues(string strPhone1, string strPhone2, string strMobile1, string strMobile2, string strFax, string strSkypeID, string strEmail1, string strEmail2, string strWeb, string strOther1, string strOther2)
		{
			txtPhone1.Text   = strPhone1;
			txtPhone2.Text   = strPhone2;
			txtMobile1.Text  = strMobile1;
			txtMobile2.Text  = strMobile2;
			txtFax.Text      = strFax;
			txtSkypeID.Text  = strSkypeID;
			txtEmail1.Text   = strEmail1;
			txtEmail2.Text   = strEmail2;
			txtWeb.Text      = strWeb;
			txtOther1.Text   = strOther1;
			txtOther2.Text   = strOther2;

			
			
		}


		/// <summary>
		/// Defaults to false; since the label handlers read it on each click, it can be set any
		/// time before the user clicks.
		/// </summary>
		public bool boolReadOnly = false;

	    #region Component Designer generated code
	    /// <summary>
	    /// Required method for Designer support - do not modify
	    /// the contents of this method with the code editor.
	    /// </summary>
	    private void InitializeComponent() {
            this.lblPhone1 = new Relate.Controls.RelateLabel();
            this.lblPhone2 = new Relate.Controls.RelateLabel();
            this.btnOk = new Relate.Controls.RelateButton();
            this.txtFax = new Relate.Controls.RelateTextEdit();
            this.lbl_Mobile2 = new Relate.Controls.RelateLabel();
            this.txtPhone2 = new Relate.Controls.RelateTextEdit();
            this.txtPhone1 = new Relate.Controls.RelateTextEdit();
            this.txtEmail1 = new Relate.Controls.RelateTextEdit();
            this.txtOther2 = new Relate.Controls.RelateTextEdit();
            this.txtOther1 = new Relate.Controls.RelateTextEdit();
            this.btnCancel = new Relate.Controls.RelateButton();
            this.lblFax = new Relate.Controls.RelateLabel();
            this.txtEmail2 = new Relate.Controls.RelateTextEdit();
            this.txtWeb = new Relate.Controls.RelateTextEdit();
            this.txtMobile1 = new Relate.Controls.RelateTextEdit();
            this.lblOther1 = new System.Windows.Forms.Label();
            this.lblOther2 = new System.Windows.Forms.Label();
            this.lblMobile = new Relate.Controls.RelateLabel();
            this.txtMobile2 = new Relate.Controls.RelateTextEdit();
            this.lblEmail1 = new System.Windows.Forms.Label();
            this.lblEmail2 = new System.Windows.Forms.Label();
            this.lblWeb = new System.Windows.Forms.Label();
            this.txtSkypeID = new Relate.Controls.RelateTextEdit();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtFax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPhone2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPhone1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmail1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOther2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOther1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmail2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWeb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMobile1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMobile2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSkypeID.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPhone1
            // 
            this.lblPhone1.AutoSize = true;
            this.lblPhone1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPhone1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblPhone1.ForeColor = System.Drawing.Color.Blue;
            this.lblPhone1.Location = new System.Drawing.Point(15, 9);
            this.lblPhone1.Name = "lblPhone1";
            this.lblPhone1.ReadOnly = false;
            this.lblPhone1.Size = new System.Drawing.Size(46, 13);
            this.lblPhone1.TabIndex = 0;
            this.lblPhone1.TabStop = true;
            this.lblPhone1.Text = "Phone 1";
            this.lblPhone1.Click += new System.EventHandler(this.OpenCheckPhoneDialogPhone1);
            // 
            // lblPhone2
            // 
            this.lblPhone2.AutoSize = true;
            this.lblPhone2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPhone2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblPhone2.ForeColor = System.Drawing.Color.Blue;
            this.lblPhone2.Location = new System.Drawing.Point(15, 35);
            this.lblPhone2.Name = "lblPhone2";
            this.lblPhone2.ReadOnly = false;
            this.lblPhone2.Size = new System.Drawing.Size(46, 13);
            this.lblPhone2.TabIndex = 2;
            this.lblPhone2.TabStop = true;
            this.lblPhone2.Text = "Phone 2";
            this.lblPhone2.Click += new System.EventHandler(this.OpenCheckPhoneDialogPhone2);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(143, 301);
            this.btnOk.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 20;
            this.btnOk.Text = "&OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // txtFax
            // 
            this.txtFax.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFax.EditValue = "";
            this.txtFax.EnterMoveNextControl = true;
            this.txtFax.Location = new System.Drawing.Point(112, 111);
            this.txtFax.MaxLength = 50;
            this.txtFax.Name = "txtFax";
            this.txtFax.PasswordChar = '\0';
            this.txtFax.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtFax.Properties.MaxLength = 50;
            this.txtFax.Size = new System.Drawing.Size(190, 20);
            this.txtFax.TabIndex = 9;
            this.txtFax.Tag = "1";
            // 
            // lbl_Mobile2
            // 
            this.lbl_Mobile2.AutoSize = true;
            this.lbl_Mobile2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_Mobile2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lbl_Mobile2.ForeColor = System.Drawing.Color.Blue;
            this.lbl_Mobile2.Location = new System.Drawing.Point(15, 87);
            this.lbl_Mobile2.Name = "lbl_Mobile2";
            this.lbl_Mobile2.ReadOnly = false;
            this.lbl_Mobile2.Size = new System.Drawing.Size(46, 13);
            this.lbl_Mobile2.TabIndex = 6;
            this.lbl_Mobile2.TabStop = true;
            this.lbl_Mobile2.Text = "Mobile 2";
            this.lbl_Mobile2.Click += new System.EventHandler(this.OpenCheckPhoneDialogMobile2);
            // 
            // txtPhone2
            // 
            this.txtPhone2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtPhone2.EditValue = "";
            this.txtPhone2.EnterMoveNextControl = true;
            this.txtPhone2.Location = new System.Drawing.Point(112, 33);
            this.txtPhone2.MaxLength = 50;
            this.txtPhone2.Name = "txtPhone2";
            this.txtPhone2.PasswordChar = '\0';
            this.txtPhone2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtPhone2.Properties.MaxLength = 50;
            this.txtPhone2.Size = new System.Drawing.Size(190, 20);
            this.txtPhone2.TabIndex = 3;
            this.txtPhone2.Tag = "1";
            // 
            // txtPhone1
            // 
            this.txtPhone1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtPhone1.EditValue = "";
            this.txtPhone1.EnterMoveNextControl = true;
            this.txtPhone1.Location = new System.Drawing.Point(112, 7);
            this.txtPhone1.MaxLength = 50;
            this.txtPhone1.Name = "txtPhone1";
            this.txtPhone1.PasswordChar = '\0';
            this.txtPhone1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtPhone1.Properties.MaxLength = 50;
            this.txtPhone1.Size = new System.Drawing.Size(190, 20);
            this.txtPhone1.TabIndex = 1;
            this.txtPhone1.Tag = "1";
            // 
            // txtEmail1
            // 
            this.txtEmail1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmail1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txtEmail1.EditValue = "";
            this.txtEmail1.EnterMoveNextControl = true;
            this.txtEmail1.Location = new System.Drawing.Point(112, 163);
            this.txtEmail1.MaxLength = 2047;
            this.txtEmail1.Name = "txtEmail1";
            this.txtEmail1.PasswordChar = '\0';
            this.txtEmail1.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmail1.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.txtEmail1.Properties.Appearance.Options.UseFont = true;
            this.txtEmail1.Properties.Appearance.Options.UseForeColor = true;
            this.txtEmail1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtEmail1.Properties.MaxLength = 2047;
            this.txtEmail1.Size = new System.Drawing.Size(190, 20);
            this.txtEmail1.TabIndex = 11;
            // 
            // txtOther2
            // 
            this.txtOther2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtOther2.EditValue = "";
            this.txtOther2.EnterMoveNextControl = true;
            this.txtOther2.Location = new System.Drawing.Point(112, 267);
            this.txtOther2.MaxLength = 50;
            this.txtOther2.Name = "txtOther2";
            this.txtOther2.PasswordChar = '\0';
            this.txtOther2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtOther2.Properties.MaxLength = 50;
            this.txtOther2.Size = new System.Drawing.Size(190, 20);
            this.txtOther2.TabIndex = 19;
            // 
            // txtOther1
            // 
            this.txtOther1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtOther1.EditValue = "";
            this.txtOther1.EnterMoveNextControl = true;
            this.txtOther1.Location = new System.Drawing.Point(112, 241);
            this.txtOther1.MaxLength = 50;
            this.txtOther1.Name = "txtOther1";
            this.txtOther1.PasswordChar = '\0';
            this.txtOther1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtOther1.Properties.MaxLength = 50;
            this.txtOther1.Size = new System.Drawing.Size(190, 20);
            this.txtOther1.TabIndex = 17;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(227, 301);
            this.btnCancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "&Cancel";
            // 
            // lblFax
            // 
            this.lblFax.AutoSize = true;
            this.lblFax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblFax.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblFax.ForeColor = System.Drawing.Color.Blue;
            this.lblFax.Location = new System.Drawing.Point(15, 113);
            this.lblFax.Name = "lblFax";
            this.lblFax.ReadOnly = false;
            this.lblFax.Size = new System.Drawing.Size(25, 13);
            this.lblFax.TabIndex = 8;
            this.lblFax.TabStop = true;
            this.lblFax.Text = "Fax";
            this.lblFax.Click += new System.EventHandler(this.OpenCheckPhoneDialogFax);
            // 
            // txtEmail2
            // 
            this.txtEmail2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmail2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txtEmail2.EditValue = "";
            this.txtEmail2.EnterMoveNextControl = true;
            this.txtEmail2.Location = new System.Drawing.Point(112, 189);
            this.txtEmail2.MaxLength = 2047;
            this.txtEmail2.Name = "txtEmail2";
            this.txtEmail2.PasswordChar = '\0';
            this.txtEmail2.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmail2.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.txtEmail2.Properties.Appearance.Options.UseFont = true;
            this.txtEmail2.Properties.Appearance.Options.UseForeColor = true;
            this.txtEmail2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtEmail2.Properties.MaxLength = 2047;
            this.txtEmail2.Size = new System.Drawing.Size(190, 20);
            this.txtEmail2.TabIndex = 13;
            // 
            // txtWeb
            // 
            this.txtWeb.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtWeb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txtWeb.EditValue = "";
            this.txtWeb.EnterMoveNextControl = true;
            this.txtWeb.Location = new System.Drawing.Point(112, 215);
            this.txtWeb.MaxLength = 50;
            this.txtWeb.Name = "txtWeb";
            this.txtWeb.PasswordChar = '\0';
            this.txtWeb.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWeb.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.txtWeb.Properties.Appearance.Options.UseFont = true;
            this.txtWeb.Properties.Appearance.Options.UseForeColor = true;
            this.txtWeb.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtWeb.Properties.MaxLength = 50;
            this.txtWeb.Size = new System.Drawing.Size(190, 20);
            this.txtWeb.TabIndex = 15;
            this.txtWeb.DoubleClick += new System.EventHandler(this.txtWeb_DoubleClick);
            // 
            // txtMobile1
            // 
            this.txtMobile1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMobile1.EditValue = "";
            this.txtMobile1.EnterMoveNextControl = true;
            this.txtMobile1.Location = new System.Drawing.Point(112, 59);
            this.txtMobile1.MaxLength = 50;
            this.txtMobile1.Name = "txtMobile1";
            this.txtMobile1.PasswordChar = '\0';
            this.txtMobile1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtMobile1.Properties.MaxLength = 50;
            this.txtMobile1.Size = new System.Drawing.Size(190, 20);
            this.txtMobile1.TabIndex = 5;
            this.txtMobile1.Tag = "1";
            // 
            // lblOther1
            // 
            this.lblOther1.Location = new System.Drawing.Point(15, 244);
            this.lblOther1.Name = "lblOther1";
            this.lblOther1.Size = new System.Drawing.Size(65, 15);
            this.lblOther1.TabIndex = 16;
            this.lblOther1.Text = "Other 1";
            // 
            // lblOther2
            // 
            this.lblOther2.Location = new System.Drawing.Point(15, 270);
            this.lblOther2.Name = "lblOther2";
            this.lblOther2.Size = new System.Drawing.Size(65, 15);
            this.lblOther2.TabIndex = 18;
            this.lblOther2.TabStop = true;
            this.lblOther2.Text = "Other 2";
            // 
            // lblMobile
            // 
            this.lblMobile.AutoSize = true;
            this.lblMobile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMobile.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblMobile.ForeColor = System.Drawing.Color.Blue;
            this.lblMobile.Location = new System.Drawing.Point(15, 61);
            this.lblMobile.Name = "lblMobile";
            this.lblMobile.ReadOnly = false;
            this.lblMobile.Size = new System.Drawing.Size(46, 13);
            this.lblMobile.TabIndex = 4;
            this.lblMobile.TabStop = true;
            this.lblMobile.Text = "Mobile 1";
            this.lblMobile.Click += new System.EventHandler(this.OpenCheckPhoneDialogMobile1);
            // 
            // txtMobile2
            // 
            this.txtMobile2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMobile2.EditValue = "";
            this.txtMobile2.EnterMoveNextControl = true;
            this.txtMobile2.Location = new System.Drawing.Point(112, 85);
            this.txtMobile2.MaxLength = 50;
            this.txtMobile2.Name = "txtMobile2";
            this.txtMobile2.PasswordChar = '\0';
            this.txtMobile2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtMobile2.Properties.MaxLength = 50;
            this.txtMobile2.Size = new System.Drawing.Size(190, 20);
            this.txtMobile2.TabIndex = 7;
            this.txtMobile2.Tag = "1";
            // 
            // lblEmail1
            // 
            this.lblEmail1.AutoSize = true;
            this.lblEmail1.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblEmail1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEmail1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblEmail1.Location = new System.Drawing.Point(15, 165);
            this.lblEmail1.Name = "lblEmail1";
            this.lblEmail1.Size = new System.Drawing.Size(44, 13);
            this.lblEmail1.TabIndex = 22;
            this.lblEmail1.TabStop = true;
            this.lblEmail1.Text = "E-Mail 1";
            // 
            // lblEmail2
            // 
            this.lblEmail2.AutoSize = true;
            this.lblEmail2.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblEmail2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEmail2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblEmail2.Location = new System.Drawing.Point(15, 191);
            this.lblEmail2.Name = "lblEmail2";
            this.lblEmail2.Size = new System.Drawing.Size(44, 13);
            this.lblEmail2.TabIndex = 23;
            this.lblEmail2.TabStop = true;
            this.lblEmail2.Text = "E-Mail 2";
            // 
            // lblWeb
            // 
            this.lblWeb.AutoSize = true;
            this.lblWeb.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblWeb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWeb.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWeb.Location = new System.Drawing.Point(15, 217);
            this.lblWeb.Name = "lblWeb";
            this.lblWeb.Size = new System.Drawing.Size(29, 13);
            this.lblWeb.TabIndex = 24;
            this.lblWeb.TabStop = true;
            this.lblWeb.Text = "Web";
            // 
            // txtSkypeID
            // 
            this.txtSkypeID.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSkypeID.EditValue = "";
            this.txtSkypeID.EnterMoveNextControl = true;
            this.txtSkypeID.Location = new System.Drawing.Point(112, 137);
            this.txtSkypeID.MaxLength = 50;
            this.txtSkypeID.Name = "txtSkypeID";
            this.txtSkypeID.PasswordChar = '\0';
            this.txtSkypeID.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.txtSkypeID.Properties.MaxLength = 50;
            this.txtSkypeID.Size = new System.Drawing.Size(190, 20);
            this.txtSkypeID.TabIndex = 10;
            this.txtSkypeID.Tag = "1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(15, 139);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 28;
            this.label1.TabStop = true;
            this.label1.Text = "Skype ID";
            // 
            // frmPhoneDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(310, 335);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSkypeID);
            this.Controls.Add(this.lblEmail1);
            this.Controls.Add(this.lblEmail2);
            this.Controls.Add(this.lblWeb);
            this.Controls.Add(this.lbl_Mobile2);
            this.Controls.Add(this.lblFax);
            this.Controls.Add(this.lblPhone1);
            this.Controls.Add(this.lblPhone2);
            this.Controls.Add(this.lblMobile);
            this.Controls.Add(this.txtOther1);
            this.Controls.Add(this.txtOther2);
            this.Controls.Add(this.txtEmail1);
            this.Controls.Add(this.txtWeb);
            this.Controls.Add(this.txtEmail2);
            this.Controls.Add(this.txtMobile2);
            this.Controls.Add(this.txtPhone2);
            this.Controls.Add(this.txtPhone1);
            this.Controls.Add(this.txtFax);
            this.Controls.Add(this.txtMobile1);
            this.Controls.Add(this.lblOther1);
            this.Controls.Add(this.lblOther2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPhoneDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Phone/Fax/E-Mail/Web";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPhoneDlg_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmPhoneDlg_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.txtFax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPhone2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPhone1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmail1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOther2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOther1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmail2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWeb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMobile1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMobile2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSkypeID.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Closing with OK does not depend on this handler, because btnOk.DialogResult is OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            
        }

    }

}
