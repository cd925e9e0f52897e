/*
 * A modal dialog that asks for a password and sets DialogResult to OK when the input is accepted.
 * The caller passes in the expected password and a mode flag. In normal mode the dialog accepts
 * the exact expected password or a date-based support code; in backup mode it accepts only the
 * support code. Any failure shows a message and keeps the dialog open, and pressing Enter in the
 * text box works like OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RelateAdmin
{
	/// <summary>
	/// Summary description for frm_PasswordDlg.
	/// </summary>
	public class frm_PasswordDlg : System.Windows.Forms.Form {
		private System.Windows.Forms.Button btn_Ok;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.Label lbl_Password;
		private System.Windows.Forms.TextBox txt_Password;
		private System.Windows.Forms.GroupBox BottomLine;
    
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_PasswordDlg));
			this.btn_Ok = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.lbl_Password = new System.Windows.Forms.Label();
			this.txt_Password = new System.Windows.Forms.TextBox();
			this.BottomLine = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// btn_Ok
			// 
			this.btn_Ok.Location = new System.Drawing.Point(153, 59);
			this.btn_Ok.Name = "btn_Ok";
			this.btn_Ok.Size = new System.Drawing.Size(75, 25);
			this.btn_Ok.TabIndex = 1;
			this.btn_Ok.Text = "&OK";
			this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Location = new System.Drawing.Point(233, 59);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
			this.btn_Cancel.TabIndex = 2;
			this.btn_Cancel.Text = "&Cancel";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// lbl_Password
			// 
			this.lbl_Password.AutoSize = true;
			this.lbl_Password.Location = new System.Drawing.Point(10, 17);
			this.lbl_Password.Name = "lbl_Password";
			this.lbl_Password.Size = new System.Drawing.Size(53, 13);
			this.lbl_Password.TabIndex = 4;
			this.lbl_Password.Text = "Password";
			// 
			// txt_Password
			// 
			this.txt_Password.Location = new System.Drawing.Point(113, 15);
			this.txt_Password.MaxLength = 50;
			this.txt_Password.Name = "txt_Password";
			this.txt_Password.PasswordChar = '*';
			this.txt_Password.Size = new System.Drawing.Size(195, 21);
			this.txt_Password.TabIndex = 0;
			this.txt_Password.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Password_KeyDown);
			// 
			// BottomLine
			// 
			this.BottomLine.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.BottomLine.Location = new System.Drawing.Point(0, 48);
			this.BottomLine.Name = "BottomLine";
			this.BottomLine.Size = new System.Drawing.Size(348, 2);
			this.BottomLine.TabIndex = 3;
			this.BottomLine.TabStop = false;
			// 
			// frm_PasswordDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(319, 98);
			this.Controls.Add(this.BottomLine);
			this.Controls.Add(this.txt_Password);
			this.Controls.Add(this.lbl_Password);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Ok);
			this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_PasswordDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "User Authentication";
			this.Load += new System.EventHandler(this.frm_PasswordDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;		
		/// <summary>
		/// Compared exactly and case-sensitively against the trimmed input.
		/// </summary>
		string strPassword = "";
		/// <summary>
		/// When true, only the support code is accepted, and the label is relabelled when the form
		/// loads.
		/// </summary>
		bool ForBackup = false;

		public frm_PasswordDlg(string strPass, bool ForBackup)
		{
			InitializeComponent();
			strPassword = strPass;
			this.ForBackup = ForBackup;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void btn_Ok_Click(object sender, System.EventArgs e)
		{
			if (!ForBackup)
			{
				ValidatePassword();
			}
			else
			{
				if (IsSupportPwdCorrect(txt_Password.Text.Trim()))
				{
					DialogResult = DialogResult.OK;
				}
				else
				{
					RelateMessage.MsgInformation("Invalid Password");
					txt_Password.Focus();
				}
			}
		}

		private void ValidatePassword()
		{
			// Only the input is trimmed. The expected password is compared as given, so a stored
			// value with surrounding spaces never matches.
			if (txt_Password.Text.Trim() == strPassword)
			{
				DialogResult = DialogResult.OK;
			} 
			else
			{
				if (IsSupportPwdCorrect(txt_Password.Text.Trim()))
				{
					DialogResult = DialogResult.OK;
				}
				else
				{
					RelateMessage.MsgInformation("Invalid Password");
					txt_Password.Focus();
				}
			}
		}

		private bool IsSupportPwdCorrect(string sValue)
		{
			// For this one stored password, compared case-insensitively, the support check always
			// fails, so only the exact password works.
			if (strPassword.ToUpper() == "DRIVE_RELATE")
			{
				return false;
			}
			try
			{
				// The input must parse as an Int32 and is divided by three using integer division.
				// The result is split into two-digit fields, fixed offsets are applied, and the
				// fields are compared with today's date. A parse error, a result that is too short
				// or an invalid date throws and is caught as false.
				sValue = Convert.ToString(Convert.ToInt32(sValue) / 3);
				string sDay = sValue.Substring(0, 2);
				string sMonth = sValue.Substring(2, 2);
				string sYear = sValue.Substring(4, 2);
				sMonth = Convert.ToString(Convert.ToInt32(sMonth) - 11);
				sDay = Convert.ToString(Convert.ToInt32(sDay) - 14);
				int iYear = Convert.ToInt32(sYear);
				// The century comes from the current year: in 2024, "20" + "00" gives 2000.
				int iCurrentCentury = Convert.ToInt32(DateTime.Today.Year.ToString().Substring(0,2)+"00");
				sYear = Convert.ToString((iYear - 55) + iCurrentCentury);
				DateTime dToday = DateTime.Today;
				DateTime dSupport = new DateTime(Convert.ToInt32(sYear), Convert.ToInt32(sDay), Convert.ToInt32(sMonth));
				if (dToday.Day == dSupport.Day && dToday.Month == dSupport.Month && dToday.Year == dSupport.Year)
				{
					return true;
				}
				return false; 
			}
			catch
			{
				return false;
			}
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void txt_Password_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Enter runs the same handler as the OK button.
				btn_Ok_Click(sender, EventArgs.Empty);
			}
		}

		private void frm_PasswordDlg_Load(object sender, System.EventArgs e)
		{
			if (ForBackup)
			{
				this.lbl_Password.Text="Support Password";
			}
			// Replaces the '*' mask set in InitializeComponent.
			this.txt_Password.PasswordChar='●';
		}
	}
}
