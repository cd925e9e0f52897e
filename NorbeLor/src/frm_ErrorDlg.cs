/*
 * Builds a fixed-size, centred error dialog without minimize or maximize buttons; OK is also the
 * Enter default and returns DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorbeLor
{
    /// <summary>
    /// Shows an error that an operation met: the operation as the title and the message
    /// (often an exception's text) in a read-only box that can be scrolled and copied.
    /// </summary>
    public class frm_ErrorDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_Operation;
        private System.Windows.Forms.TextBox txt_Message;
        private System.Windows.Forms.Button btn_OK;

        public frm_ErrorDlg(string strOperation, string strErrorMessage)
        {
            InitializeComponent();
            this.Text = "Error";
            // strOperation completes the sentence: "saving" gives "An error occurred while
            // saving", so it should read as an -ing phrase.
            lbl_Operation.Text = "An error occurred while " + strOperation;
            txt_Message.Text = strErrorMessage;
        }

        private void InitializeComponent()
        {
            this.lbl_Operation = new System.Windows.Forms.Label();
            this.txt_Message = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_Operation
            // 
            this.lbl_Operation.Location = new System.Drawing.Point(12, 9);
            this.lbl_Operation.Name = "lbl_Operation";
            this.lbl_Operation.Size = new System.Drawing.Size(410, 20);
            this.lbl_Operation.TabIndex = 0;
            // 
            // txt_Message
            // 
            this.txt_Message.Location = new System.Drawing.Point(12, 32);
            this.txt_Message.Multiline = true;
            this.txt_Message.Name = "txt_Message";
            this.txt_Message.ReadOnly = true;
            this.txt_Message.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_Message.Size = new System.Drawing.Size(410, 150);
            this.txt_Message.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(347, 190);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            // 
            // frm_ErrorDlg
            // 
            this.AcceptButton = this.btn_OK;
            this.ClientSize = new System.Drawing.Size(434, 222);
            this.Controls.Add(this.lbl_Operation);
            this.Controls.Add(this.txt_Message);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_ErrorDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
