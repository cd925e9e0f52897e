/*
 * Loads this staff member's mail settings grid and the shared mail-check record over the existing
 * connection. When auto send/receive is off, frequency and transfer are cleared. Attachment
 * editing stays enabled unless a stored attachment location is found.
 */
namespace RelateAdmin
{
    using System.Data.SqlClient;
    using System.Windows.Forms;

    public partial class Staff
    {
        private void FetchEMailData()
        {
            MailSettings settings = new MailSettings();
            settings.Connection = this.objConnection;
            settings.StaffID = this.intID;
            this.tblEMailSettings = settings.FetchGridData();
            // With auto send/receive off, no schedule values are kept.
            if (!this.boolAutoSendReceive)
            {
                this.intFrequency = 0;
                this.strMailTransfer = "";
            }
            MailCheckInfo info = new MailCheckInfo();
            info.Connection = this.objConnection;
            // No record, a failed fetch or an empty store all leave attachments enabled.
            if (info.RecordCount() > 0)
            {
                if (info.FetchData())
                {
                    if (info.AttachmentStore.ToString().Length > 0)
                    {
                        // A non-empty store locks the setting and keeps its path.
                        this.boolAttachmentEnabled = false;
                        this.strAttachmentStore = info.AttachmentStore;
                    }
                    else
                    {
                        this.boolAttachmentEnabled = true;
                    }
                }
                else
                {
                    this.boolAttachmentEnabled = true;
                }
            }
            else
            {
                this.boolAttachmentEnabled = true;
            }
        }
    }
}
