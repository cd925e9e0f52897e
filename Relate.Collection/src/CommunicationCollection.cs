/*
 * A Windows Forms panel that shows five communication values (phone, mobile, fax, e-mail and web)
 * in text boxes and keeps six more values that are edited only through a larger dialog opened from
 * the "More...." label. Phone1, Mobile1, Fax, Email1 and Web read their text box on every get and
 * write it on every set, while Phone2, Mobile2, SkypeID, Email2, Other1 and Other2 live only in
 * private fields. CreatePhoneDialog pushes all eleven values into the reused PhoneDlg and copies
 * them back on OK. The layout properties reposition the panel controls as soon as they are set.
 * The key handlers move focus between fields and out to the parent form, and clicks on the phone,
 * mobile and fax labels open a throw-away number-check dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Relate.Collection
{
	/// <summary>
	/// Input panel for the communication details of a contact.
	/// </summary>
	public class CommunicationCollection : System.Windows.Forms.UserControl
	{
		#region Control Definition
		/// <summary>
		/// The text boxes are public, so outside code can change their text directly; the matching
		/// properties still see such changes because their getters read the text box.
		/// </summary>
		public Relate.Controls.RelateTextEdit txtPhone;
		public Relate.Controls.RelateTextEdit txtEmail;
		public System.Windows.Forms.Label lblEmail;
		public System.Windows.Forms.Label lblWeb;
		public Relate.Controls.RelateTextEdit txtWeb;
		public Relate.Controls.RelateTextEdit txtFax;
		public Relate.Controls.RelateTextEdit txtMobile;
		private Relate.Controls.RelateLabel lbl_More;
		private Relate.Controls.RelateLabel lblPhone;
		private Relate.Controls.RelateLabel lblMobile;
		private Relate.Controls.RelateLabel lblFax;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Public Constructor
		/// </summary>
		public CommunicationCollection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// One dialog instance is created here and reused by every CreatePhoneDialog call, so
			// its control state carries over between openings.
			PhoneDlg = new frmPhoneDlg();
		}
		#region Protected Method
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Any exception from disposing the dialog is swallowed so the rest of the disposal
			// still runs; this step runs whether or not disposing is true.
			try
			{
				PhoneDlg.Dispose();
			}
			catch
			{}
			// The designer container is released only on an explicit dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private Variables
		/// <summary>
		/// These layout values are applied to the controls only when the matching property is set;
		/// until then the designer positions and sizes stand.
		/// </summary>
		private bool boolReadOnly = false;
		private int intSeparation = 105;
		private int intInputFieldWidth = 168;
		private int intTopSeparation = 48;
		private int intVerticalSpacing = 5;
		/// <summary>
		/// For Phone1, Mobile1, Fax, Email1 and Web these fields are caches refreshed from the text
		/// boxes on each get; for the other six they are the only storage.
		/// </summary>
		private string strPhone1;
		private string strPhone2;
		private string strMobile1;
		private string strMobile2;
		private string strFax;
		private string strSkypeID;
		private string strEmail1;
		private string strEmail2;
		private string strWeb;
		private string strOther1;
		private string strOther2;
		#endregion

		#region Public Properties
		/// <summary>
		/// Separation of left co-ordinates between label and controls in pixels
		/// </summary>
		[Category("Relate"),Description("Separation of left co-ordinates between label and controls in pixels")]
		public int Separation
		{
			get{ return intSeparation; }
			set
			{
				// The field is stored before relayout, so the getter reports the value just
				// applied.
				intSeparation = value;
				// Each text box moves to its label's Left plus the separation, for example a label
				// at 16 with separation 105 puts the box at 121.
				ArrangeFieldLeft(intSeparation);
			}
		}
		/// <summary>
		/// Separation of top co-ordinates between header and controls in pixels
		/// </summary>
		/// 
		[Category("Relate"),Description("Separation of top co-ordinates between header and controls in pixels")]
		public int TopSeparation
		{
			get{ return intTopSeparation; }
			set
			{
				intTopSeparation = value;
				// Setting either vertical property reruns the whole vertical layout with both
				// current values.
				ArrangeFieldTopandSpacing(intTopSeparation, intVerticalSpacing);
			}
		}
		/// <summary>
		/// Vertical Spacing between controls in pixels
		/// </summary>
		/// 
		[Category("Relate"),Description("Vertical Spacing between controls in pixels")]
		public int VerticalSpacing
		{
			get{ return intVerticalSpacing; }
			set
			{
				intVerticalSpacing = value;
				ArrangeFieldTopandSpacing(intTopSeparation, intVerticalSpacing);
			}
		}
		/// <summary>
		/// Width of Input fields in pixel
		/// </summary>
		/// 
		[Category("Relate"),Description("Width of Input fields in pixel")]
		public int InputFieldWidth
		{
			get{ return intInputFieldWidth; }
			set
			{
				// Only the five text boxes are resized; labels and the control's own width are
				// left alone.
				intInputFieldWidth = value;
				ArrangeFieldWidth(intInputFieldWidth);
			}
		}
		/// <summary>
		/// First phone number
		/// </summary>
		[Category("Relate"),Description("First phone number")]
		public string Phone1
		{
			get
			{
				// Reading the text box first makes the getter return what the user typed, not the
				// last value set.
				strPhone1 = txtPhone.Text;
				return strPhone1;
			}
			set
			{
				strPhone1 = value;
				// Writing through to the text box keeps the cache and the visible text equal after
				// a set.
				txtPhone.Text = strPhone1;
			}
		}
		/// <summary>
		/// Second phone number
		/// </summary>
		[Category("Relate"),Description("Second phone number")]
		public string Phone2
		{
			// There is no panel control for this value; it is shown and edited only in the
			// PhoneDlg fields.
			get{ return strPhone2; }
			set{ strPhone2 = value; }
		}
		/// <summary>
		/// First Mobile number
		/// </summary>
		[Category("Relate"),Description("First Mobile number")]
		public string Mobile1
		{
			get
			{
				strMobile1 = txtMobile.Text;
				return strMobile1;
			}
			set
			{
				strMobile1 = value;
				txtMobile.Text = strMobile1;
			}
		}
		/// <summary>
		/// Second Mobile number
		/// </summary>
		[Category("Relate"),Description("Second Mobile number")]
		public string Mobile2
		{
			get{ return strMobile2; }
			set{ strMobile2 = value; }
		}
		/// <summary>
		/// First Other Details
		/// </summary>
		[Category("Relate"),Description("First Other Details")]
		public string Other1
		{
			get{ return strOther1; }
			set{ strOther1 = value; }
		}
		/// <summary>
		/// Second Other Details
		/// </summary>
		[Category("Relate"),Description("Second Other Details")]
		public string Other2
		{
			get{ return strOther2; }
			set{ strOther2 = value; }
		}
		/// <summary>
		/// Fax number
		/// </summary>
		[Category("Relate"),Description("Fax number")]
		public string Fax
		{
			get
			{
				strFax = txtFax.Text;
				return strFax;
			}
			set
			{
				strFax = value;
				txtFax.Text = strFax;
			}
		}
		/// <summary>
		/// Skype ID
		/// </summary>
		[Category("Relate"),Description("Skype ID")]
		public string SkypeID
		{
			get{ return strSkypeID; }
			set{ strSkypeID = value; }
		}
		/// <summary>
		/// First email address
		/// </summary>
		[Category("Relate"),Description("First email address")]
		public string Email1
		{
			get
			{
				strEmail1 = txtEmail.Text;
				return strEmail1;
			}
			set
			{
				strEmail1 = value;
				txtEmail.Text = strEmail1;
			}
		}
		/// <summary>
		/// Second email address
		/// </summary>
		[Category("Relate"),Description("Second email address")]
		public string Email2
		{
			get{ return strEmail2; }
			set{ strEmail2 = value; }
		}
		/// <summary>
		/// Web page address
		/// </summary>
		[Category("Relate"),Description("Web page address")]
		public string Web
		{
			get
			{
				strWeb = txtWeb.Text;
				return strWeb;
			}
			set
			{
				strWeb = value;
				txtWeb.Text = strWeb;
			}
		}
		/// <summary>
		/// Whether the Control is Read-Only
		/// </summary>
		[Category("Relate"),Description("Whether the Control is Read-Only")]
		public bool ReadOnly
		{
			get{ return boolReadOnly; }
			set
			{
				boolReadOnly = value;
				// Only the five panel text boxes change here; the dialogs pick the flag up from
				// boolReadOnly each time they are opened.
				if(boolReadOnly)
					DisableControls();
				else
					EnableControls();
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Reaction to Up or Down Arrow Key Press on the control
		/// </summary>
		/// <param name="Sender">Object invoking this method</param>
		/// <param name="e">Event that is raised</param>
		public void ReturnKeyDown(object Sender, KeyEventArgs e)
		{
			// The key is matched by the name of its Keys value; SelectNextControl moves through
			// tab stops only, including nested controls, without wrapping at the ends.
			if(e.KeyCode.ToString() == "Down")
			{
				SelectNextControl(this.ActiveControl, true, true, true, false);
			}
			if(e.KeyCode.ToString()=="Up")
			{
				SelectNextControl(this.ActiveControl, false, true, true, false);
			}
		}
		/// <summary>
		/// Reaction to Up or Down Arrow Key Press on the last control
		/// </summary>
		/// <param name="Sender">Object invoking this method</param>
		/// <param name="e">Event that is raised</param>
		public void ReturnParentKeyDown(object Sender, KeyEventArgs e)
		{
			// Used on the last field, so Down leaves this user control and moves to the next
			// control on the parent form, while Up stays inside the panel.
			if(e.KeyCode.ToString() == "Down")
			{
				ParentForm.SelectNextControl(this, true, true, true, false);
			}
			if(e.KeyCode.ToString()=="Up")
			{
				SelectNextControl(this.ActiveControl, false, true, true, false);
			}
		}
		#endregion
		#region Control Initialisation
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtWeb = new Relate.Controls.RelateTextEdit();
			this.txtEmail = new Relate.Controls.RelateTextEdit();
			this.txtFax = new Relate.Controls.RelateTextEdit();
			this.txtMobile = new Relate.Controls.RelateTextEdit();
			this.txtPhone = new Relate.Controls.RelateTextEdit();
			this.lblEmail = new System.Windows.Forms.Label();
			this.lblWeb = new System.Windows.Forms.Label();
			this.lbl_More = new Relate.Controls.RelateLabel();
			this.lblPhone = new Relate.Controls.RelateLabel();
			this.lblMobile = new Relate.Controls.RelateLabel();
			this.lblFax = new Relate.Controls.RelateLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.txtWeb.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmail.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFax.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMobile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhone.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// txtWeb
			// 
			this.txtWeb.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtWeb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.txtWeb.EditValue = "";
			this.txtWeb.EnterMoveNextControl = true;
			this.txtWeb.Location = new System.Drawing.Point(120, 116);
			this.txtWeb.MaxLength = 50;
			this.txtWeb.Name = "txtWeb";
			this.txtWeb.PasswordChar = '\0';
			this.txtWeb.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtWeb.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
			this.txtWeb.Properties.Appearance.Options.UseFont = true;
			this.txtWeb.Properties.Appearance.Options.UseForeColor = true;
			this.txtWeb.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txtWeb.Properties.MaxLength = 50;
			this.txtWeb.Size = new System.Drawing.Size(168, 20);
			this.txtWeb.TabIndex = 17;
			this.txtWeb.DoubleClick += new System.EventHandler(this.OpenWebPage);
			this.txtWeb.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnParentKeyDown);
			// 
			// txtEmail
			// 
			this.txtEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtEmail.Cursor = System.Windows.Forms.Cursors.Hand;
			this.txtEmail.EditValue = "";
			this.txtEmail.EnterMoveNextControl = true;
			this.txtEmail.Location = new System.Drawing.Point(120, 90);
			this.txtEmail.MaxLength = 2047;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.PasswordChar = '\0';
			this.txtEmail.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEmail.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
			this.txtEmail.Properties.Appearance.Options.UseFont = true;
			this.txtEmail.Properties.Appearance.Options.UseForeColor = true;
			this.txtEmail.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txtEmail.Properties.MaxLength = 2047;
			this.txtEmail.Size = new System.Drawing.Size(168, 20);
			this.txtEmail.TabIndex = 16;
			this.txtEmail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnKeyDown);
			// 
			// txtFax
			// 
			this.txtFax.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtFax.EditValue = "";
			this.txtFax.EnterMoveNextControl = true;
			this.txtFax.Location = new System.Drawing.Point(120, 64);
			this.txtFax.MaxLength = 50;
			this.txtFax.Name = "txtFax";
			this.txtFax.PasswordChar = '\0';
			this.txtFax.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txtFax.Properties.MaxLength = 50;
			this.txtFax.Size = new System.Drawing.Size(168, 20);
			this.txtFax.TabIndex = 15;
			this.txtFax.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnKeyDown);
			// 
			// txtMobile
			// 
			this.txtMobile.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtMobile.EditValue = "";
			this.txtMobile.EnterMoveNextControl = true;
			this.txtMobile.Location = new System.Drawing.Point(120, 38);
			this.txtMobile.MaxLength = 50;
			this.txtMobile.Name = "txtMobile";
			this.txtMobile.PasswordChar = '\0';
			this.txtMobile.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txtMobile.Properties.MaxLength = 50;
			this.txtMobile.Size = new System.Drawing.Size(168, 20);
			this.txtMobile.TabIndex = 14;
			this.txtMobile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnKeyDown);
			// 
			// txtPhone
			// 
			this.txtPhone.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtPhone.EditValue = "";
			this.txtPhone.EnterMoveNextControl = true;
			this.txtPhone.Location = new System.Drawing.Point(120, 12);
			this.txtPhone.MaxLength = 50;
			this.txtPhone.Name = "txtPhone";
			this.txtPhone.PasswordChar = '\0';
			this.txtPhone.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.txtPhone.Properties.MaxLength = 50;
			this.txtPhone.Size = new System.Drawing.Size(168, 20);
			this.txtPhone.TabIndex = 13;
			this.txtPhone.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TopKeyDown);
			// 
			// lblEmail
			// 
			this.lblEmail.AutoSize = true;
			this.lblEmail.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEmail.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEmail.Location = new System.Drawing.Point(16, 93);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(35, 13);
			this.lblEmail.TabIndex = 18;
			this.lblEmail.TabStop = true;
			this.lblEmail.Text = "E-Mail";
			// 
			// lblWeb
			// 
			this.lblWeb.AutoSize = true;
			this.lblWeb.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblWeb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblWeb.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblWeb.Location = new System.Drawing.Point(16, 119);
			this.lblWeb.Name = "lblWeb";
			this.lblWeb.Size = new System.Drawing.Size(29, 13);
			this.lblWeb.TabIndex = 19;
			this.lblWeb.TabStop = true;
			this.lblWeb.Text = "Web";
			// 
			// lbl_More
			// 
			this.lbl_More.AutoSize = true;
			this.lbl_More.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbl_More.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lbl_More.ForeColor = System.Drawing.Color.Blue;
			this.lbl_More.Location = new System.Drawing.Point(16, 146);
			this.lbl_More.Name = "lbl_More";
			this.lbl_More.ReadOnly = false;
			this.lbl_More.Size = new System.Drawing.Size(47, 13);
			this.lbl_More.TabIndex = 20;
			this.lbl_More.Text = "More....";
			this.lbl_More.Click += new System.EventHandler(this.OpenPhoneDialog);
			// 
			// lblPhone
			// 
			this.lblPhone.AutoSize = true;
			this.lblPhone.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblPhone.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblPhone.ForeColor = System.Drawing.Color.Blue;
			this.lblPhone.Location = new System.Drawing.Point(16, 16);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.ReadOnly = false;
			this.lblPhone.Size = new System.Drawing.Size(37, 13);
			this.lblPhone.TabIndex = 21;
			this.lblPhone.Text = "Phone";
			this.lblPhone.Click += new System.EventHandler(this.OpenCheckPhoneDialogPhone1);
			// 
			// lblMobile
			// 
			this.lblMobile.AutoSize = true;
			this.lblMobile.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblMobile.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblMobile.ForeColor = System.Drawing.Color.Blue;
			this.lblMobile.Location = new System.Drawing.Point(16, 42);
			this.lblMobile.Name = "lblMobile";
			this.lblMobile.ReadOnly = false;
			this.lblMobile.Size = new System.Drawing.Size(37, 13);
			this.lblMobile.TabIndex = 22;
			this.lblMobile.Text = "Mobile";
			this.lblMobile.Click += new System.EventHandler(this.OpenCheckPhoneDialogMobile1);
			// 
			// lblFax
			// 
			this.lblFax.AutoSize = true;
			this.lblFax.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblFax.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblFax.ForeColor = System.Drawing.Color.Blue;
			this.lblFax.Location = new System.Drawing.Point(16, 68);
			this.lblFax.Name = "lblFax";
			this.lblFax.ReadOnly = false;
			this.lblFax.Size = new System.Drawing.Size(25, 13);
			this.lblFax.TabIndex = 23;
			this.lblFax.Text = "Fax";
			this.lblFax.Click += new System.EventHandler(this.OpenCheckPhoneDialogFax);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(-205, 2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(700, 3);
			this.groupBox1.TabIndex = 24;
			this.groupBox1.TabStop = false;
			// 
			// CommunicationCollection
			// 
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lblFax);
			this.Controls.Add(this.lblMobile);
			this.Controls.Add(this.lblPhone);
			this.Controls.Add(this.lbl_More);
			this.Controls.Add(this.lblWeb);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.txtWeb);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.txtFax);
			this.Controls.Add(this.txtMobile);
			this.Controls.Add(this.txtPhone);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "CommunicationCollection";
			this.Size = new System.Drawing.Size(290, 169);
			((System.ComponentModel.ISupportInitialize)(this.txtWeb.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmail.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFax.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMobile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhone.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Control Events
		/// <summary>
		/// Opens the address in the control text box with the system's default handler
		/// </summary>
		/// <param name="sender">Object invoking the Method</param>
		/// <param name="e">Event Raised</param>
		public void OpenWebPage(object sender, System.EventArgs e)
		{
			// Any exception from starting the process is swallowed, so an address that cannot be
			// opened does nothing visible.
			try
			{
				// Blank or whitespace-only text is skipped; otherwise the raw text, untrimmed, is
				// handed to the shell to open with its default handler.
				if(txtWeb.Text.Trim().Length!=0)
					System.Diagnostics.Process.Start(txtWeb.Text);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Show the dialog to display more of the communication attributes
		/// </summary>
		public frmPhoneDlg PhoneDlg;
		/// <summary>
		/// Setup values in the dialog, display it and retrieve them back again if the dialog is confirmed
		/// </summary>
		public void CreatePhoneDialog()
		{
			// Guards the case where the field was set to null from outside, since the constructor
			// already creates an instance.
			if(PhoneDlg==null)
				PhoneDlg = new frmPhoneDlg();
			// The five panel-backed values are read live from the text boxes through their
			// getters; the other six come from the private fields.
			PhoneDlg.SetControlValues(Phone1, Phone2,
				Mobile1, Mobile2,
				Fax, SkypeID, Email1, Email2,
				Web,
				Other1, Other2);
			
			// Every dialog field follows this control's read-only flag, so in read-only mode the
			// dialog only displays values.
			PhoneDlg.boolReadOnly = boolReadOnly;
			PhoneDlg.txtPhone1.ReadOnly = boolReadOnly;
			PhoneDlg.txtPhone2.ReadOnly = boolReadOnly;
			PhoneDlg.txtMobile1.ReadOnly = boolReadOnly;
			PhoneDlg.txtMobile2.ReadOnly = boolReadOnly;
			PhoneDlg.txtFax.ReadOnly = boolReadOnly;
			PhoneDlg.txtSkypeID.ReadOnly = boolReadOnly;
			PhoneDlg.txtEmail1.ReadOnly = boolReadOnly;
			PhoneDlg.txtEmail2.ReadOnly = boolReadOnly;
			PhoneDlg.txtWeb.ReadOnly = boolReadOnly;
			PhoneDlg.txtOther1.ReadOnly = boolReadOnly;
			PhoneDlg.txtOther2.ReadOnly = boolReadOnly;
			if(boolReadOnly)
			{
				// In read-only mode OK takes Cancel's position and Cancel is hidden, leaving one
				// button to close the dialog.
				PhoneDlg.btnOk.Left = PhoneDlg.btnCancel.Left;
				PhoneDlg.btnCancel.Visible = false;
			}
			// ShowDialog blocks until the dialog closes, so the result check below sees the final
			// outcome.
			PhoneDlg.ShowDialog();
			// Values are copied back only on OK; the five panel-backed setters also update the
			// visible text boxes, so a cancel leaves everything as it was.
			if(PhoneDlg.DialogResult==DialogResult.OK)
			{
				Phone1 = PhoneDlg.txtPhone1.Text;
				Phone2 = PhoneDlg.txtPhone2.Text;
				Mobile1 = PhoneDlg.txtMobile1.Text;
				Mobile2 = PhoneDlg.txtMobile2.Text;
				Fax = PhoneDlg.txtFax.Text;
				SkypeID = PhoneDlg.txtSkypeID.Text;
				Email1 = PhoneDlg.txtEmail1.Text;
				Email2 = PhoneDlg.txtEmail2.Text;
				Web = PhoneDlg.txtWeb.Text;
				Other1 = PhoneDlg.txtOther1.Text;
				Other2 = PhoneDlg.txtOther2.Text;
			}
		}
		/// <summary>
		/// Reaction to a click on the More label
		/// </summary>
		/// <param name="sender">Object invoking the Method</param>
		/// <param name="e">Event Raised</param>
		public void OpenPhoneDialog(object sender, System.EventArgs e)
		{
			// The focus step applies only when the sender is a RelateTextEdit, returning the caret
			// to that box after the modal dialog closes.
			CreatePhoneDialog();
			if(sender is Controls.RelateTextEdit)
			{
				(sender as Controls.RelateTextEdit).Focus();
				(sender as Controls.RelateTextEdit).Select();
			}
		}
		/// <summary>
		/// // ReadOnly Method
		/// </summary>
		public void DisableControls()
		{
			// Only the text boxes are locked; the labels stay clickable so the dialogs can still
			// open in read-only mode.
			txtPhone.ReadOnly = true;
			txtMobile.ReadOnly = true;
			txtFax.ReadOnly = true;
			txtEmail.ReadOnly = true;
			txtWeb.ReadOnly = true;
		}
		/// <summary>
		/// // Enable Input Controls Method
		/// </summary>
		public void EnableControls()
		{
			// Mirrors DisableControls for the same five text boxes.
			txtPhone.ReadOnly = false;
			txtMobile.ReadOnly = false;
			txtFax.ReadOnly = false;
			txtEmail.ReadOnly = false;
			txtWeb.ReadOnly = false;
		}
		/// <summary>
		/// Method in the event Up Arrow or Down Arrow Key is pressed in the first column field
		/// </summary>
		/// <param name="Sender">Object invoking this Method</param>
		/// <param name="e">Event Raised</param>
		public void TopKeyDown(object Sender, KeyEventArgs e)
		{
			// Used on the first field: Down moves to the next field inside the panel, while Up
			// leaves the panel for the previous control on the parent form.
			if(e.KeyCode.ToString() == "Down")
				SelectNextControl(this.ActiveControl, true, true, true, false);
			
			if(e.KeyCode.ToString() == "Up")
				ParentForm.SelectNextControl(this, false, true, true, false);
		}
		#endregion

		#region Control Arrangement
		/// <summary>
		/// Arrange the control fields with separation from the left
		/// </summary>
		/// <param name="intSep">Separation in pixels</param>
		private void ArrangeFieldLeft(int intSep)
		{
			// Every text box is placed relative to its own label, so labels moved elsewhere carry
			// their boxes with them.
			txtPhone.Left = lblPhone.Left + intSep;
			txtMobile.Left = lblMobile.Left + intSep;
			txtFax.Left = lblFax.Left + intSep;
			txtEmail.Left = lblEmail.Left + intSep;
			txtWeb.Left = lblWeb.Left + intSep;
		}
		/// <summary>
		/// Arrange the control fields with separation from the top and spacing between the fields
		/// </summary>
		/// <param name="intTop">Vertical Separation in pixels</param>
		/// <param name="intSpacing">Vertical Spacing in pixels between the input fields</param>
		private void ArrangeFieldTopandSpacing(int intTop, int intSpacing)
		{
			// Each box sits below the previous one by that box's height plus the spacing, and each
			// label sits four pixels lower than its box; with top 48, spacing 5 and 20-pixel boxes
			// the boxes land at 48, 73, 98, 123 and 148 and the More label at 173.
			txtPhone.Top = intTop;
			lblPhone.Top = txtPhone.Top+4;
			txtMobile.Top = txtPhone.Top + txtPhone.Height + intSpacing;
			lblMobile.Top = txtMobile.Top+4;
			txtFax.Top = txtMobile.Top + txtMobile.Height + intSpacing;
			lblFax.Top = txtFax.Top+4;
			txtEmail.Top = txtFax.Top + txtFax.Height + intSpacing;
			lblEmail.Top = txtEmail.Top+4;
			txtWeb.Top = txtEmail.Top + txtEmail.Height + intSpacing;
			lblWeb.Top = txtWeb.Top+4;
			// The More label has no text box, so it takes the next slot in the chain without the
			// four-pixel offset.
			lbl_More.Top = txtWeb.Top + txtWeb.Height + intSpacing;
			}
		/// <summary>
		/// Arranging the input fields to be of the width specified
		/// </summary>
		/// <param name="intWidth">Width in pixels for the input fields</param>
		private void ArrangeFieldWidth(int intWidth)
		{
			// All five boxes get the same width, so they stay aligned on their right edges when
			// their left edges match.
			txtPhone.Width = intWidth;
			txtMobile.Width = intWidth;
			txtFax.Width = intWidth;
			txtEmail.Width = intWidth;
			txtWeb.Width = intWidth;
		}
		#endregion
		
		#region Control Validation
		/// <summary>
		/// Open the validation dialog so that the phone number can be validated
		/// </summary>
		/// <param name="sender">Object invoking this Method</param>
		/// <param name="e">Event Raised</param>
		private void OpenCheckPhoneDialogPhone1(object sender, System.EventArgs e)
		{
			// A new check dialog is built for each click from the trimmed phone text and the kind
			// string "Phone", and its four parts follow the read-only flag.
			frmCheckPhoneDlg frmCheckPhone =  new frmCheckPhoneDlg(txtPhone.Text.Trim(),"Phone");
			frmCheckPhone.txtCity.ReadOnly = boolReadOnly;
			frmCheckPhone.txtCountry.ReadOnly = boolReadOnly;
			frmCheckPhone.txtExtension.ReadOnly = boolReadOnly;
			frmCheckPhone.txtLocal.ReadOnly = boolReadOnly;
			if(boolReadOnly)
			{
				// In read-only mode OK takes Cancel's position and Cancel is hidden, as in
				// CreatePhoneDialog.
				frmCheckPhone.btnOk.Left = frmCheckPhone.btnCancel.Left;
				frmCheckPhone.btnCancel.Visible = false;
			}
			frmCheckPhone.ShowDialog();
			if(frmCheckPhone.DialogResult == DialogResult.OK)
			{
				// The result is written to the text box, not to strPhone1; the cache catches up on
				// the next Phone1 get.
				txtPhone.Text = frmCheckPhone.GetPhoneNumber().Trim();
			}
			// Unlike PhoneDlg, this dialog is disposed after each use and never reused.
			frmCheckPhone.Dispose();
		}
		/// <summary>
		/// Open the validation dialog so that the mobile number can be validated
		/// </summary>
		/// <param name="sender">Object invoking the Method</param>
		/// <param name="e">Event Raised</param>
		public void OpenCheckPhoneDialogMobile1(object sender, System.EventArgs e)
		{
			// Same flow as the phone case, but city and extension are disabled whatever the
			// read-only flag, leaving only country and local number editable.
			frmCheckPhoneDlg frmCheckPhone =  new frmCheckPhoneDlg(txtMobile.Text.Trim(),"Mobile");
			frmCheckPhone.txtCity.Enabled = false;
			frmCheckPhone.txtCountry.ReadOnly = boolReadOnly;
			frmCheckPhone.txtLocal.ReadOnly = boolReadOnly;
			frmCheckPhone.txtExtension.Enabled = false;
			if(boolReadOnly)
			{
				frmCheckPhone.btnOk.Left = frmCheckPhone.btnCancel.Left;
				frmCheckPhone.btnCancel.Visible = false;
			}
			frmCheckPhone.ShowDialog();
			if(frmCheckPhone.DialogResult == DialogResult.OK)
			{
				// The trimmed result replaces the mobile text box contents only when the dialog
				// closes with OK.
				txtMobile.Text = frmCheckPhone.GetPhoneNumber().Trim();
			}
			frmCheckPhone.Dispose();
		}
		/// <summary>
		/// Open the validation dialog so that the fax number can be validated
		/// </summary>
		/// <param name="sender">Object invoking the Method</param>
		/// <param name="e">Event Raised</param>
		public void OpenCheckPhoneDialogFax(object sender, System.EventArgs e)
		{
			// Same flow as the phone case with the kind string "Fax"; all four parts follow the
			// read-only flag.
			frmCheckPhoneDlg frmCheckPhone =  new frmCheckPhoneDlg(txtFax.Text.Trim(),"Fax");
			frmCheckPhone.txtCity.ReadOnly = boolReadOnly;
			frmCheckPhone.txtCountry.ReadOnly = boolReadOnly;
			frmCheckPhone.txtExtension.ReadOnly = boolReadOnly;
			frmCheckPhone.txtLocal.ReadOnly = boolReadOnly;
			if(boolReadOnly)
			{
				frmCheckPhone.btnOk.Left = frmCheckPhone.btnCancel.Left;
				frmCheckPhone.btnCancel.Visible = false;
			}
			frmCheckPhone.ShowDialog();
			if(frmCheckPhone.DialogResult == DialogResult.OK)
			{
				txtFax.Text = frmCheckPhone.GetPhoneNumber().Trim();
			}
			frmCheckPhone.Dispose();
		}
		#endregion
	}
}
