using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using global::NorbeLor;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// Each kind of communication opened from the follow-up browser (Edit mode) and saved.
    /// </summary>
    [Collection("NorbeLor")]
    public class CommunicationTests
    {
        readonly NorbeLorDatabase db;

        public CommunicationTests(NorbeLorDatabase db) { this.db = db; }

        int AddCommunication(string strCommType)
        {
            db.Scalar("INSERT INTO Communication (Subject, CommType, Direction, StaffID, AssignToID, FollowupDate, ReminderShown, Completed, StartDate, Attachments, HasAttachment, Body, BodyText) VALUES ('Year end', '"
                + strCommType + "', 'Out', " + db.StaffID + ", " + db.StaffID + ", '2020-01-01 09:00', 'Yes', 'No', '2020-01-01 09:00', '', 'N', 'Body', 'Body')");
            return Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Communication"));
        }

        global::VelroZo.Communication Data() => new global::VelroZo.Communication { Connection = new SqlConnection(db.ConnectionString) };

        void OpenAndClose(Form frmDlg)
        {
            using (frmDlg)
            {
                frmDlg.Show();
                Application.DoEvents();
                frmDlg.Close();
            }
        }

        [Fact]
        public void NoteOpens() => OpenAndClose(new frm_CommunicationNoteDlg(db.StaffID, "Edit", "Staff", db.StaffID, AddCommunication("Memo"), Data()));

        [Fact]
        public void PhoneOpens() => OpenAndClose(new frmCommunicationPhoneDlg(db.StaffID, "Edit", "Staff", db.StaffID, AddCommunication("Phone"), Data(), "Out"));

        [Fact]
        public void FaxOpens() => OpenAndClose(new frm_CommunicationFaxDlg(db.StaffID, "Edit", "Staff", db.StaffID, AddCommunication("Fax"), Data(), "Out"));

        [Fact]
        public void SmsOpens() => OpenAndClose(new frm_SMSDlg(db.StaffID, "Edit", "Staff", AddCommunication("SMS"), db.StaffID, Data()));

        [Fact]
        public void DocumentOpens() => OpenAndClose(new frm_CommunicationDocDlg(db.StaffID, "Edit", "Staff", db.StaffID, AddCommunication("Document"), Data(), "Out"));

        [Fact]
        public void EmailShowsTheAttachmentsOfItsStoredMessage()
        {
            string strStore = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NorbeLorStore" + Guid.NewGuid().ToString("N").Substring(0, 6));
            System.IO.Directory.CreateDirectory(strStore);
            RelateVariables.AttachmentStore = strStore;
            RelateVariables.OrganiseBy = "Yearly";
            int intCommID = AddCommunication("E-Mail");
            db.Scalar("UPDATE Communication SET Attachments = 'report.txt', HasAttachment = 'Y' WHERE ID = " + intCommID);
            // The stored message, under the path the dialog builds: <store>\<year>\<direction>MSG_<id>.rml
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(strStore, "2020"));
            System.IO.File.WriteAllText(strStore + @"\2020\OutMSG_" + intCommID + ".rml",
                "From: a@example.com\r\nTo: b@example.com\r\nSubject: Year end\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"XX\"\r\n\r\n"
                + "--XX\r\nContent-Type: text/plain\r\n\r\nBody\r\n"
                + "--XX\r\nContent-Type: text/plain; name=\"report.txt\"\r\nContent-Disposition: attachment; filename=\"report.txt\"\r\nContent-Transfer-Encoding: base64\r\n\r\n"
                + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("Accounts ready")) + "\r\n--XX--\r\n");

            using (var frmDlg = new frmCommunicationDlg(db.StaffID, "Edit", "Staff", db.StaffID, intCommID, Data(), 0, "Out"))
            {
                frmDlg.Show();
                var lvwAttachments = (ListView)typeof(frmCommunicationDlg).GetField("lvw_Attachments", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                Assert.Equal("report.txt", lvwAttachments.Items[0].Text);
                string strExtracted = lvwAttachments.Items[0].SubItems[1].Text;
                Assert.Equal("Accounts ready", System.IO.File.ReadAllText(strExtracted));
                frmDlg.Close();
            }
        }

        [Fact]
        public void ScannedDocumentShowsItsImageAndSavesItsStatus()
        {
            db.Scalar("INSERT INTO CommStatus (Description) VALUES ('Completed')");
            string strImage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scan" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".png");
            using (var objBitmap = new System.Drawing.Bitmap(40, 30)) objBitmap.Save(strImage, System.Drawing.Imaging.ImageFormat.Png);
            int intCommID = AddCommunication("Scanned-Doc");
            db.Scalar("UPDATE Communication SET Attachments = '" + strImage + "', Completed = 'No' WHERE ID = " + intCommID);

            using (var frmDlg = new frm_Index(db.StaffID, intCommID.ToString(), "Edit", intCommID))
            {
                frmDlg.Show();
                var pixIndex = (PegasusImaging.WinForms.ImagXpress8.ImageXView)typeof(frm_Index).GetField("pix_Index", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                Assert.Equal(1, pixIndex.Image.PageCount);
                var cmbStatus = (Relate.Controls.RelateComboBox)typeof(frm_Index).GetField("cmb_CommStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                cmbStatus.Properties.Items.Add("Completed");
                cmbStatus.SelectedIndex = cmbStatus.Properties.Items.IndexOf("Completed");
                var btnSave = (DevExpress.XtraBars.BarItem)typeof(frm_Index).GetField("btn_SaveClose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                btnSave.PerformClick();
            }
            Assert.Equal("Yes", db.Scalar("SELECT Completed FROM Communication WHERE ID = " + intCommID));
        }

        [Fact]
        public void DraftSmsIsSentThroughTheGatewayAndMarkedSent()
        {
            string strPrimary = Environment.GetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY"), strBackup = Environment.GetEnvironmentVariable("DALVOTRO_BACKUP_GATEWAY");
            using (new Tests.Api.ApiStandIn())
            try
            {
                RelateSettings.SMSProvider = "Provider-1";
                RelateSettings.SMSSubscriberID = "sender";
                RelateSettings.SMSSubscriberPwd = "s3cret";
                int intCommID = AddCommunication("SMS");
                db.Scalar("UPDATE Communication SET Status = 'Draft' WHERE ID = " + intCommID);
                using (var frmDlg = new frm_SMSDlg(db.StaffID, "Edit", "Staff", intCommID, db.StaffID, Data()))
                {
                    frmDlg.Show();
                    Field<Relate.Controls.RelateTextEdit>(frmDlg, "txt_To").Text = "353871234567";
                    Field<Relate.Controls.RelateTextEdit>(frmDlg, "txt_CallbackNo").Text = "353861112222";
                    Field<Relate.Controls.RelateMemoEdit>(frmDlg, "red_Message").Text = "Your accounts are ready";
                    Field<DevExpress.XtraBars.BarItem>(frmDlg, "tbn_Send").PerformClick();
                    Assert.True(frmDlg.boolSaveClick);
                }
                Assert.Equal("Sent", db.Scalar("SELECT Status FROM Communication WHERE ID = " + intCommID));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY", strPrimary);
                Environment.SetEnvironmentVariable("DALVOTRO_BACKUP_GATEWAY", strBackup);
            }
        }

        static T Field<T>(object objForm, string strName) => (T)objForm.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(objForm);
    }
}
