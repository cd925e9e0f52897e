/*
 * A dialog that splits a stored phone string into country, city, local and extension boxes when it
 * loads, and joins the boxes back into one string on request. The constructor keeps the string and
 * sets the title. The Load handler parses it into the text boxes, so parsing waits until the form
 * is shown. GetPhoneNumber then rebuilds a single string from whatever the boxes hold. Key
 * handlers let Up and Down move focus, Escape close the form, and swallow Enter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Relate.Controls;
namespace Relate.Collection {
	public class frmCheckPhoneDlg : System.Windows.Forms.Form {
		public Relate.Controls.RelateTextEdit txtLocal;
		private System.Windows.Forms.Label lblExtension;
		public Relate.Controls.RelateTextEdit txtCity;
		public Relate.Controls.RelateTextEdit txtCountry;
		private System.Windows.Forms.Label lblCity;
		private System.Windows.Forms.Label lblLocal;
		public Relate.Controls.RelateTextEdit txtExtension;
		private System.Windows.Forms.Label lblCountry;
		public Relate.Controls.RelateButton btnOk;
		public Relate.Controls.RelateButton btnCancel;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Raw number from the constructor, held until the Load handler parses it.
		/// </summary>
		private string strPhoneNumber;

		public frmCheckPhoneDlg(string PhoneNumber, string strType) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			strPhoneNumber = PhoneNumber;
			this.Text = "Check " + strType + " Number";
		}
		/// <summary>
		/// Joins the trimmed, non-empty boxes with single spaces. For example, country "44", empty
		/// city, local "1234" and empty extension give "44 1234".
		/// </summary>
		public string GetPhoneNumber() {
			string strPhoneNumber = "";
			if (txtCountry.Text.Trim().Length != 0)
				strPhoneNumber += txtCountry.Text.Trim();
			if (txtCity.Text.Trim().Length != 0) {
				if (strPhoneNumber.Trim().Length == 0)
					strPhoneNumber += txtCity.Text.Trim();
				else
					strPhoneNumber += " " + txtCity.Text.Trim();
			}
			if (txtLocal.Text.Trim().Length != 0) {
				if (strPhoneNumber.Trim().Length == 0)
					strPhoneNumber += txtLocal.Text.Trim();
				else
					strPhoneNumber += " " + txtLocal.Text.Trim();
			}

			if (txtExtension.Text.Trim().Length != 0) {
				if (strPhoneNumber.Trim().Length == 0)
					strPhoneNumber += txtExtension.Text.Trim();
				else
					strPhoneNumber += " " + txtExtension.Text.Trim();
			}
			// Results longer than 50 characters are cut to the first 50.
			if (strPhoneNumber.Trim().Length > 50)
				strPhoneNumber = strPhoneNumber.Substring(0, 50);

			return strPhoneNumber.Trim();
		}
		/// <summary>
		/// A string with no separators, or more than three, goes whole into the local box.
		/// </summary>
		public void ParsePhoneString(string strPhone) {
			if (GetOccurance(strPhone) >= 1 && GetOccurance(strPhone) <= 3) {
				int k = 0;
				int i = 0;
				string strBit = "";
				// strBit collects characters up to and including each separator. That segment,
				// minus the separator, goes to the box chosen by the running separator count k. i
				// keeps the index of the last separator seen.
				for (int j = 0; j < strPhone.Length; j++) {
					strBit += strPhone[j].ToString();
					if (strPhone[j] == '-' || strPhone[j] == ' ') {
						k += 1;
						switch (k) {
							case 1:
								txtCountry.Text = strBit.Substring(0, strBit.Length - 1);
								i = j;
								break;
							// The second segment goes to city when that box is enabled, otherwise
							// to local.
							case 2:
								if (txtCity.Enabled) {
									txtCity.Text = strBit.Substring(0, strBit.Length - 1);
									i = j;
								}
								else {
									txtLocal.Text = strBit.Substring(0, strBit.Length - 1);
									i = j;
								}
								break;
							case 3:
								if (txtCity.Enabled) {
									txtLocal.Text = strBit.Substring(0, strBit.Length - 1);
									i = j;
								}
								else {
									txtExtension.Text = strBit.Substring(0, strBit.Length - 1);
									i = j;
								}
								break;
							case 4:
								if (txtExtension.Enabled) {
									txtExtension.Text = strBit.Substring(0, strBit.Length - 1);
									i = j;
								}
								else {
									txtLocal.Text += strBit.Substring(0, strBit.Length - 1);
									i = j;
								}
								break;
							default:
								txtLocal.Text = strBit;
								break;
						}
						strBit = "";
					}
				}
				// The text after the last separator is placed by the separator count. If the last
				// separator is at index 0, i stays 0 and the tail is not placed.
				if (i != 0 && k == 3) {
					// "1-555-1234-99" gives country "1", city "555", local "1234" and extension
					// "99". If the extension box is disabled, "99" is appended to local instead.
					if (txtExtension.Enabled)
						txtExtension.Text = strPhone.Substring(i + 1, strPhone.Length - i - 1);
					else
						txtLocal.Text += strPhone.Substring(i + 1, strPhone.Length - i - 1);
				}
				if (i != 0 && k == 2) {
					// "44-20-1234567" gives country "44", city "20" and local "1234567", and
					// clears the extension.
					txtLocal.Text += strPhone.Substring(i + 1, strPhone.Length - i - 1);
					txtExtension.Text = "";
				}
				if (i != 0 && k == 1) {
					txtLocal.Text += strPhone.Substring(i + 1, strPhone.Length - i - 1);
					// With one separator, "20 1234567" first fills country "20". The lead part
					// then moves to an enabled, empty city box, so the string is read as area plus
					// local.
					if (txtCity.Enabled && txtCity.Text.Trim() == "" && txtCountry.Text.Trim() != "") {
						txtCity.Text = txtCountry.Text;
						txtCountry.Text = "";
					}
				}
			}
			else
				txtLocal.Text = strPhone;
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.btnOk = new Relate.Controls.RelateButton();
			this.txtCountry = new Relate.Controls.RelateTextEdit();
			this.txtLocal = new Relate.Controls.RelateTextEdit();
			this.lblExtension = new System.Windows.Forms.Label();
			this.txtCity = new Relate.Controls.RelateTextEdit();
			this.txtExtension = new Relate.Controls.RelateTextEdit();
			this.lblCountry = new System.Windows.Forms.Label();
			this.btnCancel = new Relate.Controls.RelateButton();
			this.lblLocal = new System.Windows.Forms.Label();
			this.lblCity = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(116, 124);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 25);
			this.btnOk.TabIndex = 8;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// txtCountry
			// 
			this.txtCountry.Location = new System.Drawing.Point(112, 15);
			this.txtCountry.Name = "txtCountry";
			this.txtCountry.Size = new System.Drawing.Size(161, 21);
			this.txtCountry.TabIndex = 1;
			this.txtCountry.Text = "";
			// 
			// txtLocal
			// 
			this.txtLocal.Location = new System.Drawing.Point(112, 67);
			this.txtLocal.Name = "txtLocal";
			this.txtLocal.Size = new System.Drawing.Size(161, 21);
			this.txtLocal.TabIndex = 5;
			this.txtLocal.Text = "";
			// 
			// lblExtension
			// 
			this.lblExtension.Location = new System.Drawing.Point(5, 97);
			this.lblExtension.Name = "lblExtension";
			this.lblExtension.Size = new System.Drawing.Size(83, 14);
			this.lblExtension.TabIndex = 6;
			this.lblExtension.Text = "Extension";
			// 
			// txtCity
			// 
			this.txtCity.Location = new System.Drawing.Point(112, 41);
			this.txtCity.Name = "txtCity";
			this.txtCity.Size = new System.Drawing.Size(161, 21);
			this.txtCity.TabIndex = 3;
			this.txtCity.Text = "";
			// 
			// txtExtension
			// 
			this.txtExtension.Location = new System.Drawing.Point(112, 93);
			this.txtExtension.Name = "txtExtension";
			this.txtExtension.Size = new System.Drawing.Size(161, 21);
			this.txtExtension.TabIndex = 7;
			this.txtExtension.Text = "";
			// 
			// lblCountry
			// 
			this.lblCountry.Location = new System.Drawing.Point(5, 19);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(91, 14);
			this.lblCountry.TabIndex = 0;
			this.lblCountry.Text = "Country/Region";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(198, 124);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "&Cancel";
			// 
			// lblLocal
			// 
			this.lblLocal.Location = new System.Drawing.Point(5, 71);
			this.lblLocal.Name = "lblLocal";
			this.lblLocal.Size = new System.Drawing.Size(83, 14);
			this.lblLocal.TabIndex = 4;
			this.lblLocal.Text = "Local Number";
			// 
			// lblCity
			// 
			this.lblCity.Location = new System.Drawing.Point(5, 45);
			this.lblCity.Name = "lblCity";
			this.lblCity.Size = new System.Drawing.Size(75, 14);
			this.lblCity.TabIndex = 2;
			this.lblCity.Text = "City/Area";
			// 
			// frmCheckPhoneDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(282, 159);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOk,
																		  this.txtLocal,
																		  this.lblExtension,
																		  this.txtCity,
																		  this.txtCountry,
																		  this.lblCity,
																		  this.lblLocal,
																		  this.txtExtension,
																		  this.lblCountry});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCheckPhoneDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Check Phone Number";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCheckPhoneDlg_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmCheckPhoneDlg_KeyPress);
			this.Load += new System.EventHandler(this.frmCheckPhoneDlg_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmCheckPhoneDlg_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Moves focus forward or backward through tab-stop controls, wrapping at either end.
			if (e.KeyCode.ToString() == "Down" ) {
				this.SelectNextControl(this.ActiveControl, true, true, true, false);
			}
			if (e.KeyCode.ToString() == "Up") {
				this.SelectNextControl(this.ActiveControl, false, true, true, false);
			}
			if (e.KeyCode.ToString() == "Escape") {
				Close();
			}
		}
		
		/// <summary>
		/// Counts the hyphens and spaces together. The result decides whether ParsePhoneString
		/// splits the string at all.
		/// </summary>
		private int GetOccurance(string strText)
		{
			int iOccurance = 0;
			for (int i = 0; i < strText.Length; i++) {
				if (strText[i] == '-' || strText[i] == ' ') {
					iOccurance += 1;
				}
			}
			return iOccurance;
		}

		private void frmCheckPhoneDlg_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Marks Enter as handled so the key press goes no further.
			if (e.KeyChar == '\r') {
				e.Handled = true;
			}
		}

		private void frmCheckPhoneDlg_Load(object sender, System.EventArgs e) {
			ParsePhoneString(strPhoneNumber);
		}

		private void btnOk_Click(object sender, System.EventArgs e) {

		}
	}
}
