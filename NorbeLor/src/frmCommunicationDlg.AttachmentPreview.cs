/*
 * Lets the user open e-mail attachments from the communication dialog: selecting an item first
 * calls GetAttachments, then takes the focused row's ID and path, asks for confirmation through a
 * separate dialog, and launches the file with the shell only if the user confirms. The file also
 * pushes HTML into the preview control and releases designer components on disposal.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using RelateControls;
using VelroZo;
using Relate.Collection;
using Quiksoft.EasyMail.SMTP;
using Quiksoft.EasyMail.Parse;

namespace NorbeLor
{
    public partial class frmCommunicationDlg : frm_Master
    {
        private void lvw_Attachments_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.GetAttachments();
            bool lblnOpen=false;
            string lstrID,lstrPath;
            // Exits when no row is focused, so clearing the selection opens nothing.
            if(this.lvw_Attachments.FocusedItem == null) return;
            int lintIndex=this.lvw_Attachments.FocusedItem.Index;
            // Column 0 holds the attachment ID and column 1 its file path.
            lstrID=this.lvw_Attachments.Items[lintIndex].SubItems[0].Text.Trim();
            lstrPath=this.lvw_Attachments.Items[lintIndex].SubItems[1].Text.Trim();					
            frm_OpenAttachmentDlg openAttachmentDlg
                = new frm_OpenAttachmentDlg(lstrID,lstrPath,"E-Mail");
            if(openAttachmentDlg.ShowDialog(this) == DialogResult.OK) lblnOpen=true;			
            // The dialog is disposed once its result is recorded and before the file is launched.
            openAttachmentDlg.Dispose();

            if (lblnOpen)
            {
                try
                {
                    // Clears TopMost so the launched application's window can appear above this
                    // form.
                    this.TopMost=false;
                    System.Diagnostics.Process.Start(lstrPath);
                }
                catch (System.Exception error) 
                {
                    // A launch failure is shown as a message that includes the file name.
                    RelateMessage.MsgInformation(error.Message + ".\nFile Name : " + lstrPath);
                }
            }
        }

        private void SetBodyHTML(string strHTML)
        {
            try
            {
                // Any exception from the preview control is swallowed, so a failed preview does
                // not reach the caller.
                this.winHtml_Preview.DocumentHTML = strHTML;
            }
            catch
            {}
        }

        private void SetPrintHTML(string strHTML)
        {}

        ///<summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal and only if they were created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
