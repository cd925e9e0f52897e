/*
 * Opens each kind of communication dialog in Edit mode on rows written straight into the shared
 * test database, then checks what the dialogs show and save. Rows are inserted by SQL through the
 * fixture. The dialogs are given a data object on their own connection and are then shown, pumped
 * and read through their private fields by reflection with Field<T>. Several tests set static
 * application settings, such as the attachment store, connection string and SMS settings, before
 * opening a dialog; the pool test and the SMS test put back what they change in a finally.
 */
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
        /// <summary>
        /// The collection's database fixture: it runs SQL, gives back one value, and supplies the
        /// staff ID and connection string.
        /// </summary>
        readonly NorbeLorDatabase db;

        public CommunicationTests(NorbeLorDatabase db) { this.db = db; }

        int AddCommunication(string strCommType)
        {
            // An outgoing communication of the given type, with the fixture's staff as both owner
            // and assignee, a follow-up and a start on the same morning, and no attachments.
            db.Scalar("INSERT INTO Communication (Subject, CommType, Direction, StaffID, AssignToID, FollowupDate, ReminderShown, Completed, StartDate, Attachments, HasAttachment, Body, BodyText) VALUES ('Year end', '"
                + strCommType + "', 'Out', " + db.StaffID + ", " + db.StaffID + ", '2020-01-01 09:00', 'Yes', 'No', '2020-01-01 09:00', '', 'N', 'Body', 'Body')");
            // The highest ID is this row's as long as nothing else inserts in between.
            return Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Communication"));
        }

        /// <summary>
        /// Each dialog gets its own data object over a new connection built from the fixture's
        /// connection string.
        /// </summary>
        global::VelroZo.Communication Data() => new global::VelroZo.Communication { Connection = new SqlConnection(db.ConnectionString) };

        /// <summary>
        /// Each kind opened as the follow-up browser opens it shows its record: client, status,
        /// priority, follow-up date, and its body, message or document where nothing covers it (the e-mail
        /// also lists the attachments extracted from its stored message).
        /// </summary>
        [Fact]
        public void EachCommunicationShowsItsRecord()
        {
            // The name row is inserted first, and its identity becomes the client's NameID; SELECT
            // @@IDENTITY after each INSERT makes Scalar answer the new ID.
            int intClientID = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, ClientType, NameID) VALUES ('SHOW1', 'Client', "
                + db.Scalar("INSERT INTO Name (Name) VALUES ('Show Ltd') SELECT @@IDENTITY AS ID") + ") SELECT @@IDENTITY AS ID"));
            int intStatusID = Convert.ToInt32(db.Scalar("INSERT INTO CommStatus (Description) VALUES ('Waiting') SELECT @@IDENTITY AS ID"));
            // A new attachment store with a year folder, matching the Yearly setting, where the
            // e-mail's stored message is written.
            string strStore = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NorbeLorStore" + Guid.NewGuid().ToString("N").Substring(0, 6));
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(strStore, "2020"));
            RelateVariables.AttachmentStore = strStore;
            RelateVariables.OrganiseBy = "Yearly";
            // The document case points its Attachments at this file, whose text the list row must
            // lead back to.
            string strDocument = System.IO.Path.Combine(strStore, "letter.txt");
            System.IO.File.WriteAllText(strDocument, "Accounts ready");

            // Each case gives the stored type, how the follow-up browser's Edit mode builds that
            // dialog for an ID, and the private controls that must be visible and hold the body;
            // the SMS dialog takes the ID before the staff ID.
            var arrCases = new (string strCommType, Func<int, Form> OpenDlg, string[] arrShown)[]
            {
                ("Memo", id => new frm_CommunicationNoteDlg(db.StaffID, "Edit", "Staff", db.StaffID, id, Data()), new[] { "red_Print" }),
                ("Phone", id => new frmCommunicationPhoneDlg(db.StaffID, "Edit", "Staff", db.StaffID, id, Data(), "Out"), new[] { "winHtml_Body" }),
                ("Fax", id => new frm_CommunicationFaxDlg(db.StaffID, "Edit", "Staff", db.StaffID, id, Data(), "Out"), new[] { "winHtml_Body" }),
                ("SMS", id => new frm_SMSDlg(db.StaffID, "Edit", "Staff", id, db.StaffID, Data()), new[] { "red_Message" }),
                ("Document", id => new frm_CommunicationDocDlg(db.StaffID, "Edit", "Staff", db.StaffID, id, Data(), "Out"), new[] { "lvw_Attachments" }),
                ("E-Mail", id => new frmCommunicationDlg(db.StaffID, "Edit", "Staff", db.StaffID, id, Data(), 0, "Out"), new[] { "winHtml_Preview", "lvw_Attachments" }),
            };
            foreach (var objCase in arrCases)
            {
                int intCommID = AddCommunication(objCase.strCommType);
                // Every case gets the client, status, priority and body; a document also gets the
                // file as its attachment, and an e-mail gets the attachment's name with
                // HasAttachment set to 'Y'.
                db.Scalar("UPDATE Communication SET ClientID = " + intClientID + ", StatusID = " + intStatusID + ", Priority = 'High', Body = '<p>Accounts ready</p>', BodyText = 'Accounts ready'"
                    + (objCase.strCommType == "Document" ? ", Attachments = '" + strDocument + "'" : objCase.strCommType == "E-Mail" ? ", Attachments = 'report.txt', HasAttachment = 'Y'" : "") + " WHERE ID = " + intCommID);
                // The stored message, under the path the e-mail dialog builds: <store>\<year>\<direction>MSG_<id>.rml
                if (objCase.strCommType == "E-Mail")
                    System.IO.File.WriteAllText(strStore + @"\2020\OutMSG_" + intCommID + ".rml",
                    "From: a@example.com\r\nTo: b@example.com\r\nSubject: Year end\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"XX\"\r\n\r\n"
                    + "--XX\r\nContent-Type: text/plain\r\n\r\nAccounts ready\r\n"
                    + "--XX\r\nContent-Type: text/plain; name=\"report.txt\"\r\nContent-Disposition: attachment; filename=\"report.txt\"\r\nContent-Transfer-Encoding: base64\r\n\r\n"
                    + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("Accounts ready")) + "\r\n--XX--\r\n");

                // Shown and pumped once, so that loading has filled the controls before they are
                // read.
                using (Form frmDlg = objCase.OpenDlg(intCommID))
                {
                    frmDlg.Show();
                    Application.DoEvents();
                    // The case's type is the failure message, so a failing case names itself; the
                    // client shows as its name followed by its code in brackets.
                    Assert.True("Show Ltd [SHOW1]" == Field<Control>(frmDlg, "cmb_Client").Text, objCase.strCommType);
                    Assert.True("Waiting" == Field<Control>(frmDlg, "cmb_CommStatus").Text, objCase.strCommType);
                    Assert.True("High" == Field<Control>(frmDlg, "cmb_Priority").Text, objCase.strCommType);
                    // Only the day is compared, whatever time the dialog keeps.
                    Assert.True(new DateTime(2020, 1, 1) == Field<Relate.Controls.RelateDateEdit>(frmDlg, "cmb_EndDate").Date.Date, objCase.strCommType);
                    foreach (string strShown in objCase.arrShown)
                    {
                        Control ctlShown = Field<Control>(frmDlg, strShown);
                        // What lies at the middle of the control on the form is the control itself.
                        Control ctlAt = frmDlg;
                        // The control's middle is mapped to form coordinates by way of the screen.
                        System.Drawing.Point ptAt = frmDlg.PointToClient(ctlShown.PointToScreen(new System.Drawing.Point(ctlShown.Width / 2, ctlShown.Height / 2)));
                        // The walk descends by GetChildAtPoint, moving the point into each child's
                        // coordinates, until it reaches the control or finds no child there.
                        for (Control ctlChild; ctlAt != ctlShown && (ctlChild = ctlAt.GetChildAtPoint(ptAt)) != null; ctlAt = ctlChild)
                            ptAt.Offset(-ctlChild.Left, -ctlChild.Top);
                        // When something lies on top, the walk ends on it, and the message names
                        // it.
                        Assert.True(ctlShown == ctlAt, objCase.strCommType + ": " + strShown + " is covered by " + ctlAt.Name);
                        if (ctlShown is ListView lvwShown)
                        {
                            // The first row names the attachment, and its second column is a path
                            // to a file that must hold the text; for the e-mail this is the
                            // attachment taken from the stored message.
                            Assert.Equal(objCase.strCommType == "E-Mail" ? "report.txt" : "letter.txt", lvwShown.Items[0].Text);
                            Assert.Equal("Accounts ready", System.IO.File.ReadAllText(lvwShown.Items[0].SubItems[1].Text));
                        }
                        else
                            Assert.Contains("Accounts ready", ctlShown is MstHtmlEditor.MstHtmlEditor winShown ? winShown.DocumentHTML : ctlShown.Text);
                    }
                    frmDlg.Close();
                }
            }
        }

        /// <summary>
        /// A stored phone call opens, as the follow-up browser opens it with its stored direction,
        /// in that direction: an incoming call shows its caller in From, an outgoing one its
        /// recipient in To.
        /// </summary>
        [Fact]
        public void PhoneCallOpensInItsStoredDirection()
        {
            // The same two parties are stored each time, so only the direction decides which one
            // is shown.
            foreach (var (strDir, strParty) in new[] { ("In", "Ann Caller"), ("Out", "Bob Callee") })
            {
                int intCommID = AddCommunication("Phone");
                db.Scalar("UPDATE Communication SET Direction = '" + strDir + "', FromAddress = 'Ann Caller', ToAddress = 'Bob Callee' WHERE ID = " + intCommID);
                using (var frmDlg = new frmCommunicationPhoneDlg(db.StaffID, "Edit", "Staff", db.StaffID, intCommID, Data(), strDir))
                {
                    frmDlg.Show();
                    Application.DoEvents();
                    // The caption carries the direction in brackets.
                    Assert.Equal("Phone (" + strDir + ")", frmDlg.Text);
                    // An incoming call labels the party From, and an outgoing one To.
                    Assert.Equal(strDir == "In" ? "From" : "To", Field<Control>(frmDlg, "lbl_FromTo").Text);
                    Assert.Equal(strParty, Field<Control>(frmDlg, "cmb_FromTo").Text);
                    frmDlg.Close();
                }
            }
        }

        /// <summary>
        /// A completed e-mail shows the end date it was completed on, not today's.
        /// </summary>
        [Fact]
        public void CompletedEMailShowsItsStoredEndDate()
        {
            // A Completed status of its own, with the e-mail marked Completed 'Yes' and an end
            // date stored.
            int intStatusID = Convert.ToInt32(db.Scalar("INSERT INTO CommStatus (Description) VALUES ('Completed') SELECT @@IDENTITY AS ID"));
            int intCommID = AddCommunication("E-Mail");
            db.Scalar("UPDATE Communication SET StatusID = " + intStatusID + ", Completed = 'Yes', EndDate = '2020-03-02 10:00' WHERE ID = " + intCommID);
            // The e-mail dialog is given the temporary folder as its store; this test writes no
            // message there.
            RelateVariables.AttachmentStore = System.IO.Path.GetTempPath();
            using (var frmDlg = new frmCommunicationDlg(db.StaffID, "Edit", "Staff", db.StaffID, intCommID, Data(), 0, "Out"))
            {
                frmDlg.Show();
                // Read straight after Show with no pump, so the date shown comes from loading the
                // record.
                Assert.Equal(new DateTime(2020, 3, 2), Field<Relate.Controls.RelateDateEdit>(frmDlg, "cmb_EndDate").Date.Date);
                frmDlg.Close();
            }
        }

        /// <summary>
        /// A document sent to suppliers by mail merge, opened from one supplier, shows that supplier.
        /// </summary>
        [Fact]
        public void SupplierMailMergeDocumentShowsItsSupplier()
        {
            int intSupplierID = Convert.ToInt32(db.Scalar("INSERT INTO Supplier (Code, NameID) VALUES ('SUP1', "
                + db.Scalar("INSERT INTO Name (Name) VALUES ('Parts Ltd') SELECT @@IDENTITY AS ID") + ") SELECT @@IDENTITY AS ID"));
            int intCommID = AddCommunication("Document");
            // The detail row links the communication to the supplier, and the dialog is opened in
            // the supplier context with that supplier's ID.
            db.Scalar("INSERT INTO CommunicationDtl (CommID, LinkID, LinkType) VALUES (" + intCommID + ", " + intSupplierID + ", 'Supplier')");
            using (var frmDlg = new frm_CommunicationDocDlg(db.StaffID, "Edit", "Supplier", intSupplierID, intCommID, Data(), "Out"))
            {
                frmDlg.Show();
                Assert.Equal("Parts Ltd [SUP1]", Field<Control>(frmDlg, "cmb_Supplier").Text);
                frmDlg.Close();
            }
        }

        /// <summary>
        /// The document dialog looks up a client's name and code on a connection that it gives back:
        /// with one connection in the pool, the second lookup still finds the client.
        /// </summary>
        [Fact]
        public void DocumentClientLookUpsGiveTheirConnectionBack()
        {
            int intClientID = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, ClientType, NameID) VALUES ('POOL1', 'Client', "
                + db.Scalar("INSERT INTO Name (Name) VALUES ('Pool Ltd') SELECT @@IDENTITY AS ID") + ") SELECT @@IDENTITY AS ID"));
            // Kept so the finally can put the shared connection string back for the tests that
            // follow.
            string strConnection = RelateVariables.ConnectionString;
            using (var frmDlg = new frm_CommunicationDocDlg(db.StaffID, "Edit", "Staff", db.StaffID, AddCommunication("Document"), Data(), "Out"))
            try
            {
                frmDlg.Show();
                // Set after Show: a pool of one connection with a two-second connect timeout makes
                // a look-up that kept its connection fail the next one.
                RelateVariables.ConnectionString = new SqlConnectionStringBuilder(strConnection) { MaxPoolSize = 1, ConnectTimeout = 2 }.ConnectionString;
                // The look-up is private, so it is reached by reflection and called with the
                // client ID.
                var mthLookUp = typeof(frm_CommunicationDocDlg).GetMethod("GetClientNameCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // Two calls, where the second succeeds only if the first gave back the single
                // pooled connection.
                for (int intCall = 0; intCall < 2; intCall++)
                    Assert.Equal("Pool Ltd [POOL1]", mthLookUp.Invoke(frmDlg, new object[] { intClientID }));
            }
            finally
            {
                RelateVariables.ConnectionString = strConnection;
            }
        }

        [Fact]
        public void DocumentSavesItsNewStatus()
        {
            // A Completed status for the dialog to offer.
            db.Scalar("INSERT INTO CommStatus (Description) VALUES ('Completed')");
            int intCommID = AddCommunication("Document");
            using (var frmDlg = new frm_CommunicationDocDlg(db.StaffID, "Edit", "Staff", db.StaffID, intCommID, Data(), "Out"))
            {
                frmDlg.Show();
                var cmbStatus = Field<Relate.Controls.RelateComboBox>(frmDlg, "cmb_CommStatus");
                // Chosen by its position among the combo's items.
                cmbStatus.SelectedIndex = cmbStatus.Properties.Items.IndexOf("Completed");
                // Save-and-close is clicked on the bar item, which disposes with the using.
                Field<DevExpress.XtraBars.BarItem>(frmDlg, "btn_SaveClose").PerformClick();
            }
            Assert.Equal("Yes", db.Scalar("SELECT Completed FROM Communication WHERE ID = " + intCommID));
            // Choosing Completed is saved as Completed 'Yes' with today as the end date.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(db.Scalar("SELECT EndDate FROM Communication WHERE ID = " + intCommID)).Date);
        }

        [Fact]
        public void ScannedDocumentShowsItsImageAndSavesItsStatus()
        {
            db.Scalar("INSERT INTO CommStatus (Description) VALUES ('Completed')");
            // A blank 40 by 30 PNG with a random name is written as the scanned image, and the
            // viewer must show it as a single page.
            string strImage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scan" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".png");
            using (var objBitmap = new System.Drawing.Bitmap(40, 30)) objBitmap.Save(strImage, System.Drawing.Imaging.ImageFormat.Png);
            int intCommID = AddCommunication("Scanned-Doc");
            db.Scalar("UPDATE Communication SET Attachments = '" + strImage + "', Completed = 'No', Priority = 'High' WHERE ID = " + intCommID);

            // The index dialog takes the communication ID both as text and as a number.
            using (var frmDlg = new frm_Index(db.StaffID, intCommID.ToString(), "Edit", intCommID))
            {
                frmDlg.Show();
                // The viewer is read from its private field by reflection, the way Field<T> reads
                // the other controls.
                var pixIndex = (PegasusImaging.WinForms.ImagXpress8.ImageXView)typeof(frm_Index).GetField("pix_Index", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                Assert.Equal(1, pixIndex.Image.PageCount);
                Assert.Equal("High", Field<Control>(frmDlg, "cmb_Priority").Text);
                var cmbStatus = (Relate.Controls.RelateComboBox)typeof(frm_Index).GetField("cmb_CommStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                // Completed is added to the status items before it is chosen.
                cmbStatus.Properties.Items.Add("Completed");
                cmbStatus.SelectedIndex = cmbStatus.Properties.Items.IndexOf("Completed");
                var btnSave = (DevExpress.XtraBars.BarItem)typeof(frm_Index).GetField("btn_SaveClose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                btnSave.PerformClick();
            }
            // Saving the chosen status stores Completed as 'Yes'.
            Assert.Equal("Yes", db.Scalar("SELECT Completed FROM Communication WHERE ID = " + intCommID));
        }

        [Fact]
        public void DraftSmsIsSentThroughTheGatewayAndMarkedSent()
        {
            // Both gateway variables are kept here and put back in the finally, so later tests see
            // the values they had before.
            string strPrimary = Environment.GetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY"), strBackup = Environment.GetEnvironmentVariable("DALVOTRO_BACKUP_GATEWAY");
            // The using's body is the try, so the finally restores the variables before this
            // object is disposed.
            using (new Tests.Api.ApiStandIn())
            try
            {
                // Static SMS settings: the provider, subscriber ID and password used for the send.
                RelateSettings.SMSProvider = "Provider-1";
                RelateSettings.SMSSubscriberID = "sender";
                RelateSettings.SMSSubscriberPwd = "s3cret";
                int intCommID = AddCommunication("SMS");
                // Stored as a draft, so the send must change the status to Sent.
                db.Scalar("UPDATE Communication SET Status = 'Draft' WHERE ID = " + intCommID);
                using (var frmDlg = new frm_SMSDlg(db.StaffID, "Edit", "Staff", intCommID, db.StaffID, Data()))
                {
                    frmDlg.Show();
                    Field<Relate.Controls.RelateTextEdit>(frmDlg, "txt_To").Text = "353871234567";
                    Field<Relate.Controls.RelateTextEdit>(frmDlg, "txt_CallbackNo").Text = "353861112222";
                    Field<Relate.Controls.RelateMemoEdit>(frmDlg, "red_Message").Text = "Your accounts are ready";
                    Field<DevExpress.XtraBars.BarItem>(frmDlg, "tbn_Send").PerformClick();
                    // The send sets the dialog's public save flag.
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

        /// <summary>
        /// Reads a private instance field by name and casts it; a wrong name makes GetField answer
        /// null, and the GetValue call then throws.
        /// </summary>
        static T Field<T>(object objForm, string strName) => (T)objForm.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(objForm);
    }
}
