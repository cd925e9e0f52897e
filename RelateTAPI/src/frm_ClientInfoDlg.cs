/*
 * Shows one client's contact details in a fixed-size dialog of read-only editors. The constructor
 * builds the controls first, then loads the record through Client using the given connection and
 * ID, and copies the fields into the editors. Address parts are packed into one '^'-separated
 * string and spread over up to four lines. If the fetch fails, the editors keep their designer
 * placeholder text. Dispose releases the designer container and then the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using NorbeLor;
using VelroZo;

namespace RelateTAPI
{
	/// <summary>
	/// Read-only view of one client. Every editor is ReadOnly and skips tab stops, and the Close
	/// button returns DialogResult.OK.
	/// </summary>
	public class frm_ClientInfoDlg : System.Windows.Forms.Form
	{
		private Relate.Controls.RelateButton btn_Close;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// These editors are written only in the constructor. After that the dialog never reads or
		/// changes them.
		/// </summary>
		private Relate.Controls.RelateTextEdit txt_Name;
		private Relate.Controls.RelateTextEdit txt_Fax;
		private Relate.Controls.RelateTextEdit txt_EMail;
		private Relate.Controls.RelateTextEdit txt_Address1;
		private Relate.Controls.RelateTextEdit txt_Address2;
		private Relate.Controls.RelateTextEdit txt_Address3;
		private Relate.Controls.RelateTextEdit txt_Address4;
		private Relate.Controls.RelateTextEdit txt_Phone;
		private Relate.Controls.RelateTextEdit txt_Mobile;
		private System.Windows.Forms.Label label4;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The client is fetched during construction, so the lookup runs before the dialog is
		/// shown. The connection is handed to Client and is never closed or disposed here.
		/// </summary>
		public frm_ClientInfoDlg(SqlConnection objConnection, int intClientID)
		{
			// This must run first. It creates every editor, and setting Text before it would
			// dereference null fields.
			InitializeComponent();
			// The buffer starts empty, so the first part appended carries a leading '^'. That
			// separator is stripped after the last part is added.
			string	strValue	= "";
			string[]	s_String	= null;

			Client objClient	= new Client();
			objClient.Connection	= objConnection;
			objClient.ID		= intClientID;
			// On failure the client's ErrorMsg is reported and no field is filled from the record.
			if (objClient.FetchData())
			{
				txt_Name.Text		= objClient.Name;
				// Clear all four lines first, so boxes beyond the parts found lose their designer
				// placeholder text.
				txt_Address1.Text	= "";
				txt_Address2.Text	= "";
				txt_Address3.Text	= "";
				txt_Address4.Text	= "";
				// Only non-blank parts are kept, each prefixed with '^', in this fixed order:
				// street lines, then city, county, post code and country.
				if (objClient.Addr11.ToString().Trim().Length > 0)	strValue	= strValue + "^" + objClient.Addr11;
				// Trim is used only for the blank test. The text appended keeps its original
				// spacing.
				if (objClient.Addr12.ToString().Trim().Length > 0)	strValue	= strValue + "^" + objClient.Addr12;
				if (objClient.Addr13.ToString().Trim().Length > 0)	strValue	= strValue + "^" + objClient.Addr13;
				if (objClient.Addr14.ToString().Trim().Length > 0)	strValue	= strValue + "^" + objClient.Addr14;
				if (objClient.City1.ToString().Trim().Length > 0)	strValue	= strValue + "^City : " + objClient.City1;
				if (objClient.County1.ToString().Trim().Length > 0)	strValue	= strValue + "^County : " + objClient.County1;
				if (objClient.PostCode1.ToString().Trim().Length > 0)	strValue	= strValue + "^Post Code : " + objClient.PostCode1;
				if (objClient.Country1.ToString().Trim().Length > 0)	strValue	= strValue + "^Country : " + objClient.Country1;
				// Drops the leading '^'. For example, "^1 High St^City : Leeds" becomes "1 High
				// St^City : Leeds", which gives two lines.
				if (strValue.Length > 0) strValue = strValue.Substring(1);
				// With no parts the string is empty and Split yields one empty element, so
				// Address1 is set to "". Parts past the fourth are not shown.
				s_String	= strValue.Split('^');
				// The four tests on Length are disjoint, and Split always returns at least one
				// element, so exactly one branch runs. For example, a street, a city and a post
				// code give three elements, which fill Address1 to Address3 and leave Address4 as
				// "".
				if (s_String.Length == 1) txt_Address1.Text = s_String[0].ToString();
				if (s_String.Length == 2)
				{
					txt_Address1.Text	= s_String[0].ToString();
					txt_Address2.Text	= s_String[1].ToString();
				}
				if (s_String.Length == 3)
				{
					txt_Address1.Text	= s_String[0].ToString();
					txt_Address2.Text	= s_String[1].ToString();
					txt_Address3.Text	= s_String[2].ToString();
				}
				if (s_String.Length > 3)
				{
					txt_Address1.Text	= s_String[0].ToString();
					txt_Address2.Text	= s_String[1].ToString();
					txt_Address3.Text	= s_String[2].ToString();
					txt_Address4.Text	= s_String[3].ToString();
				}				
				// The two numbers are joined with ", " only when both are non-blank. Otherwise
				// whichever one is filled is shown.
				if (objClient.Phone2.Trim().Length > 0)
				{
					// For example, Phone1 "0113 1" and Phone2 "0113 2" give "0113 1, 0113 2". A
					// blank Phone1 with a filled Phone2 shows only Phone2.
					if (objClient.Phone1.Trim().Length > 0) txt_Phone.Text = objClient.Phone1+", "+objClient.Phone2;
					else txt_Phone.Text = objClient.Phone2;
				}
				else
					txt_Phone.Text = objClient.Phone1;
				
				// Mobiles follow the same joining rule as the phones above.
				if (objClient.Mobile2.Trim().Length > 0)
				{
					if (objClient.Mobile1.Trim().Length > 0) txt_Mobile.Text = objClient.Mobile1+", "+objClient.Mobile2;
					else txt_Mobile.Text = objClient.Mobile2;
				}
				else
					txt_Mobile.Text = objClient.Mobile1;
				
                // Fax has a single number and is copied with no blank check.
                txt_Fax.Text = objClient.Fax;

				// E-mail addresses follow the same joining rule as the phones.
				if (objClient.Email2.Trim().Length > 0)
				{
					if (objClient.Email1.Trim().Length > 0) txt_EMail.Text = objClient.Email1+", "+objClient.Email2;
					else txt_EMail.Text = objClient.Email2;
				}
				else
					txt_EMail.Text = objClient.Email1;
			}
			else
				RelateMessage.ShowException("Fetch Client Information", objClient.ErrorMsg);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on an explicit Dispose. The finalizer path
			// reaches only the base call.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form disposal also releases the child controls added to Controls in
			// InitializeComponent.
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btn_Close = new Relate.Controls.RelateButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_Name = new Relate.Controls.RelateTextEdit();
            this.txt_Address1 = new Relate.Controls.RelateTextEdit();
            this.txt_Address2 = new Relate.Controls.RelateTextEdit();
            this.txt_Address3 = new Relate.Controls.RelateTextEdit();
            this.txt_Address4 = new Relate.Controls.RelateTextEdit();
            this.txt_Phone = new Relate.Controls.RelateTextEdit();
            this.txt_Fax = new Relate.Controls.RelateTextEdit();
            this.txt_EMail = new Relate.Controls.RelateTextEdit();
            this.txt_Mobile = new Relate.Controls.RelateTextEdit();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Phone.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Fax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_EMail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Mobile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Close
            // 
            this.btn_Close.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Close.Appearance.Options.UseFont = true;
            this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Close.Location = new System.Drawing.Point(280, 231);
            this.btn_Close.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(75, 25);
            this.btn_Close.TabIndex = 9;
            this.btn_Close.Text = "Close";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Address";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 121);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Phone ";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 204);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "E-Mail ";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(27, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Fax ";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txt_Name
            // 
            this.txt_Name.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Name.EditValue = "Name";
            this.txt_Name.EnterMoveNextControl = true;
            this.txt_Name.Location = new System.Drawing.Point(65, 10);
            this.txt_Name.MaxLength = 0;
            this.txt_Name.Name = "txt_Name";
            this.txt_Name.PasswordChar = '\0';
            this.txt_Name.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Name.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Name.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Name.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Name.Properties.ReadOnly = true;
            this.txt_Name.ReadOnly = true;
            this.txt_Name.Size = new System.Drawing.Size(290, 18);
            this.txt_Name.TabIndex = 0;
            this.txt_Name.TabStop = false;
            // 
            // txt_Address1
            // 
            this.txt_Address1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Address1.EditValue = "Address1";
            this.txt_Address1.EnterMoveNextControl = true;
            this.txt_Address1.Location = new System.Drawing.Point(65, 38);
            this.txt_Address1.MaxLength = 0;
            this.txt_Address1.Name = "txt_Address1";
            this.txt_Address1.PasswordChar = '\0';
            this.txt_Address1.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Address1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Address1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Address1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Address1.Properties.ReadOnly = true;
            this.txt_Address1.ReadOnly = true;
            this.txt_Address1.Size = new System.Drawing.Size(290, 18);
            this.txt_Address1.TabIndex = 1;
            this.txt_Address1.TabStop = false;
            // 
            // txt_Address2
            // 
            this.txt_Address2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Address2.EditValue = "Address2";
            this.txt_Address2.EnterMoveNextControl = true;
            this.txt_Address2.Location = new System.Drawing.Point(65, 57);
            this.txt_Address2.MaxLength = 0;
            this.txt_Address2.Name = "txt_Address2";
            this.txt_Address2.PasswordChar = '\0';
            this.txt_Address2.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Address2.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Address2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Address2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Address2.Properties.ReadOnly = true;
            this.txt_Address2.ReadOnly = true;
            this.txt_Address2.Size = new System.Drawing.Size(290, 18);
            this.txt_Address2.TabIndex = 2;
            this.txt_Address2.TabStop = false;
            // 
            // txt_Address3
            // 
            this.txt_Address3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Address3.EditValue = "Address3";
            this.txt_Address3.EnterMoveNextControl = true;
            this.txt_Address3.Location = new System.Drawing.Point(65, 75);
            this.txt_Address3.MaxLength = 0;
            this.txt_Address3.Name = "txt_Address3";
            this.txt_Address3.PasswordChar = '\0';
            this.txt_Address3.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Address3.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Address3.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Address3.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Address3.Properties.ReadOnly = true;
            this.txt_Address3.ReadOnly = true;
            this.txt_Address3.Size = new System.Drawing.Size(290, 18);
            this.txt_Address3.TabIndex = 3;
            this.txt_Address3.TabStop = false;
            // 
            // txt_Address4
            // 
            this.txt_Address4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Address4.EditValue = "Address4";
            this.txt_Address4.EnterMoveNextControl = true;
            this.txt_Address4.Location = new System.Drawing.Point(65, 94);
            this.txt_Address4.MaxLength = 0;
            this.txt_Address4.Name = "txt_Address4";
            this.txt_Address4.PasswordChar = '\0';
            this.txt_Address4.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Address4.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Address4.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Address4.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Address4.Properties.ReadOnly = true;
            this.txt_Address4.ReadOnly = true;
            this.txt_Address4.Size = new System.Drawing.Size(290, 18);
            this.txt_Address4.TabIndex = 4;
            this.txt_Address4.TabStop = false;
            // 
            // txt_Phone
            // 
            this.txt_Phone.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Phone.EditValue = "Phone";
            this.txt_Phone.EnterMoveNextControl = true;
            this.txt_Phone.Location = new System.Drawing.Point(65, 122);
            this.txt_Phone.MaxLength = 0;
            this.txt_Phone.Name = "txt_Phone";
            this.txt_Phone.PasswordChar = '\0';
            this.txt_Phone.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Phone.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Phone.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Phone.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Phone.Properties.ReadOnly = true;
            this.txt_Phone.ReadOnly = true;
            this.txt_Phone.Size = new System.Drawing.Size(290, 18);
            this.txt_Phone.TabIndex = 5;
            this.txt_Phone.TabStop = false;
            // 
            // txt_Fax
            // 
            this.txt_Fax.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Fax.EditValue = "Fax";
            this.txt_Fax.EnterMoveNextControl = true;
            this.txt_Fax.Location = new System.Drawing.Point(65, 177);
            this.txt_Fax.MaxLength = 0;
            this.txt_Fax.Name = "txt_Fax";
            this.txt_Fax.PasswordChar = '\0';
            this.txt_Fax.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Fax.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Fax.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Fax.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Fax.Properties.ReadOnly = true;
            this.txt_Fax.ReadOnly = true;
            this.txt_Fax.Size = new System.Drawing.Size(290, 18);
            this.txt_Fax.TabIndex = 7;
            this.txt_Fax.TabStop = false;
            // 
            // txt_EMail
            // 
            this.txt_EMail.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_EMail.EditValue = "EMail";
            this.txt_EMail.EnterMoveNextControl = true;
            this.txt_EMail.Location = new System.Drawing.Point(65, 205);
            this.txt_EMail.MaxLength = 0;
            this.txt_EMail.Name = "txt_EMail";
            this.txt_EMail.PasswordChar = '\0';
            this.txt_EMail.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_EMail.Properties.Appearance.Options.UseBackColor = true;
            this.txt_EMail.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_EMail.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_EMail.Properties.ReadOnly = true;
            this.txt_EMail.ReadOnly = true;
            this.txt_EMail.Size = new System.Drawing.Size(290, 18);
            this.txt_EMail.TabIndex = 8;
            this.txt_EMail.TabStop = false;
            // 
            // txt_Mobile
            // 
            this.txt_Mobile.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txt_Mobile.EditValue = "Mobile";
            this.txt_Mobile.EnterMoveNextControl = true;
            this.txt_Mobile.Location = new System.Drawing.Point(65, 149);
            this.txt_Mobile.MaxLength = 0;
            this.txt_Mobile.Name = "txt_Mobile";
            this.txt_Mobile.PasswordChar = '\0';
            this.txt_Mobile.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Mobile.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Mobile.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_Mobile.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txt_Mobile.Properties.ReadOnly = true;
            this.txt_Mobile.ReadOnly = true;
            this.txt_Mobile.Size = new System.Drawing.Size(290, 18);
            this.txt_Mobile.TabIndex = 6;
            this.txt_Mobile.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 149);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Mobile";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frm_ClientInfoDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(362, 269);
            this.Controls.Add(this.txt_Mobile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt_EMail);
            this.Controls.Add(this.txt_Fax);
            this.Controls.Add(this.txt_Phone);
            this.Controls.Add(this.txt_Address4);
            this.Controls.Add(this.txt_Address3);
            this.Controls.Add(this.txt_Address2);
            this.Controls.Add(this.txt_Address1);
            this.Controls.Add(this.txt_Name);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_ClientInfoDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Client Information";
            ((System.ComponentModel.ISupportInitialize)(this.txt_Name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Address4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Phone.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Fax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_EMail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Mobile.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
