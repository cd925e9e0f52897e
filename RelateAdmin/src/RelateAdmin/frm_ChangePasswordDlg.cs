/*
 * A modal password dialog that asks for the password twice and returns it through the public
 * Password field. The constructor fills the field and both boxes with the current value. OK, or
 * Return in either box, runs one check that accepts only matching trimmed entries. Cancel closes
 * the dialog without changing Password.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RelateAdmin
{
	public class frm_ChangePasswordDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btn_Ok;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.Label lbl_Password;
		private System.Windows.Forms.TextBox txt_Password;
		private System.Windows.Forms.GroupBox BottomLine;
		private System.Windows.Forms.TextBox txt_ConPassword;
		private System.Windows.Forms.Label lbl_ConPassword;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Changes after construction only when the check succeeds.
		/// </summary>
		public string Password = "";

		public frm_ChangePasswordDlg(string strPassword)
		{
			InitializeComponent();
			Password				= strPassword;
			txt_Password.Text		= strPassword;
			txt_ConPassword.Text	= strPassword;
		}

		#region Dispose
		protected override void Dispose( bool disposing )
		{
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_ChangePasswordDlg));
			this.btn_Ok = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.lbl_Password = new System.Windows.Forms.Label();
			this.txt_Password = new System.Windows.Forms.TextBox();
			this.BottomLine = new System.Windows.Forms.GroupBox();
			this.txt_ConPassword = new System.Windows.Forms.TextBox();
			this.lbl_ConPassword = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btn_Ok
			// 
			this.btn_Ok.Location = new System.Drawing.Point(114, 88);
			this.btn_Ok.Name = "btn_Ok";
			this.btn_Ok.Size = new System.Drawing.Size(75, 25);
			this.btn_Ok.TabIndex = 2;
			this.btn_Ok.Text = "&OK";
			this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Location = new System.Drawing.Point(194, 88);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
			this.btn_Cancel.TabIndex = 3;
			this.btn_Cancel.Text = "&Cancel";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// lbl_Password
			// 
			this.lbl_Password.AutoSize = true;
			this.lbl_Password.Location = new System.Drawing.Point(14, 17);
			this.lbl_Password.Name = "lbl_Password";
			this.lbl_Password.Size = new System.Drawing.Size(53, 13);
			this.lbl_Password.TabIndex = 5;
			this.lbl_Password.Text = "Password";
			// 
			// txt_Password
			// 
			this.txt_Password.Location = new System.Drawing.Point(149, 15);
			this.txt_Password.MaxLength = 50;
			this.txt_Password.Name = "txt_Password";
			this.txt_Password.PasswordChar = '*';
			this.txt_Password.Size = new System.Drawing.Size(120, 21);
			this.txt_Password.TabIndex = 0;
			this.txt_Password.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Password_KeyDown);
			// 
			// BottomLine
			// 
			this.BottomLine.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BottomLine.Location = new System.Drawing.Point(0, 80);
			this.BottomLine.Name = "BottomLine";
			this.BottomLine.Size = new System.Drawing.Size(282, 2);
			this.BottomLine.TabIndex = 4;
			this.BottomLine.TabStop = false;
			// 
			// txt_ConPassword
			// 
			this.txt_ConPassword.Location = new System.Drawing.Point(149, 45);
			this.txt_ConPassword.MaxLength = 50;
			this.txt_ConPassword.Name = "txt_ConPassword";
			this.txt_ConPassword.PasswordChar = '*';
			this.txt_ConPassword.Size = new System.Drawing.Size(120, 21);
			this.txt_ConPassword.TabIndex = 1;
			this.txt_ConPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Password_KeyDown);
			// 
			// lbl_ConPassword
			// 
			this.lbl_ConPassword.AutoSize = true;
			this.lbl_ConPassword.Location = new System.Drawing.Point(14, 47);
			this.lbl_ConPassword.Name = "lbl_ConPassword";
			this.lbl_ConPassword.Size = new System.Drawing.Size(93, 13);
			this.lbl_ConPassword.TabIndex = 6;
			this.lbl_ConPassword.Text = "Confirm Password";
			// 
			// frm_ChangePasswordDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(282, 125);
			this.Controls.Add(this.txt_ConPassword);
			this.Controls.Add(this.lbl_ConPassword);
			this.Controls.Add(this.lbl_Password);
			this.Controls.Add(this.txt_Password);
			this.Controls.Add(this.BottomLine);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Ok);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_ChangePasswordDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set Password";
			this.Load += new System.EventHandler(this.frm_PasswordDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region btn_Ok_Click
		private void btn_Ok_Click(object sender, System.EventArgs e)
		{
			ValidatePassword();
		}
		#endregion
		
		#region ValidatePassword
		private void ValidatePassword()
		{	
			// Entries are trimmed before comparing, so " abc" and "abc " match and "abc" is
			// stored; two empty boxes also match.
			if(txt_Password.Text.Trim() == txt_ConPassword.Text.Trim())
			{
				Password				= txt_Password.Text.Trim();
				// On a form shown with ShowDialog, setting DialogResult closes it and returns OK
				// to the caller.
				DialogResult			= DialogResult.OK;
			}
			else
			{
				RelateMessage.MsgInformation("Password does not match with Confirmation Password");
				txt_Password.Focus();
			}
		}
		#endregion
		
		#region btn_Cancel_Click
		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult	= DialogResult.Cancel;
		}
		#endregion
		
		#region txt_Password_KeyDown
		private void txt_Password_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Both boxes share this handler, so Return submits from either one.
			if(e.KeyCode == Keys.Return)ValidatePassword();
		}
		#endregion
		
		#region frm_PasswordDlg_Load
		private void frm_PasswordDlg_Load(object sender, System.EventArgs e)
		{			
			// Replaces the '*' mask set in InitializeComponent.
			txt_Password.PasswordChar		= '●';
			txt_ConPassword.PasswordChar	= '●';
		}
		#endregion
	}
}
