/*
 * Drives three NorbeLor dialogs through their private controls against the shared database. The
 * attachment dialog reads and writes an open-or-save preference held by RelateFunctions, so the
 * test sets it first and then checks that the next dialog starts from the new choice. The
 * scanned-document test builds a client, a folder and a small PNG on disk before opening the index
 * form with communication folders turned on, and restores that setting afterwards. The note test
 * saves through the dialog's own save-and-close button, then reads the Completed flag and status
 * ID back from the table.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using global::NorbeLor;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// The attachment dialog's open/save choice, a scanned document indexed to a client and a
    /// folder, and a new note saved through its dialog's own save.
    /// </summary>
    [Collection("NorbeLor")]
    public class SaveTests
    {
        readonly NorbeLorDatabase db;

        public SaveTests(NorbeLorDatabase db) { this.db = db; }

        /// <summary>
        /// Reads a private instance field by name from the form's runtime type and casts it to T.
        /// If the name is wrong, GetField returns null and the call throws.
        /// </summary>
        static T Field<T>(object objForm, string strName) => (T)objForm.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(objForm);

        /// <summary>
        /// Inserts an incoming communication for the fixture's staff member with empty attachments.
        /// When strSet is not empty, it is applied as a raw SET clause, so callers pass column
        /// assignments such as ClientID and FolderID.
        /// </summary>
        int AddCommunication(string strCommType, string strSet)
        {
            db.Scalar("INSERT INTO Communication (Subject, CommType, Direction, StaffID, AssignToID, ReminderShown, Completed, StartDate, Attachments) VALUES ('Bank statement', '"
                + strCommType + "', 'In', " + db.StaffID + ", " + db.StaffID + ", 'Yes', 'No', '2020-01-01 09:00', '')");
            int intCommID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Communication"));
            if (strSet.Length > 0) db.Scalar("UPDATE Communication SET " + strSet + " WHERE ID = " + intCommID);
            return intCommID;
        }

        [Fact]
        public void AttachmentDialogOpensAndRemembersTheChoice()
        {
            // Save is stored first, so the dialog starts with Save ticked whatever earlier runs
            // left behind.
            RelateFunctions.SetSaveOpenStatusInRegistry("Save");
            using (var frmDlg = new frm_OpenAttachmentDlg("report.txt", "/tmp/report.txt", "E-Mail"))
            {
                Assert.True(Field<RadioButton>(frmDlg, "rbtn_Save").Checked);
                frmDlg.Show();
                Field<RadioButton>(frmDlg, "rbtn_Open").Checked = true;
                Field<Button>(frmDlg, "btn_OK").PerformClick();
                Assert.Equal(DialogResult.OK, frmDlg.DialogResult);
            }
            // After OK the preference reads Open, and a new dialog for a different source starts
            // with Open ticked, so the choice is not tied to the source.
            Assert.Equal("Open", RelateFunctions.GetSaveOpenStatusFromRegistry());
            using (var frmDlg = new frm_OpenAttachmentDlg("report.txt", "/tmp/report.txt", "Fax"))
                Assert.True(Field<RadioButton>(frmDlg, "rbtn_Open").Checked);
        }

        [Fact]
        public void ScannedDocumentShowsItsClientAndFolder()
        {
            db.Scalar("INSERT INTO Name (Name) VALUES ('Smith Ltd')");
            db.Scalar("INSERT INTO Client (NameID, Code, ClientType) VALUES (" + db.Scalar("SELECT MAX(ID) FROM Name") + ", 'SM01', 'Client')");
            int intClientID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Client"));
            // FolderID 71 is given explicitly, and the communication points at the same value, so
            // the form can select the Bank node.
            db.Scalar("INSERT INTO FolderInfo (FolderID, FolderDesc, ParentFolderID, FolderType, ClientID, DeptID) VALUES (71, 'Bank', 0, 'Client', " + intClientID + ", 0)");
            // A random six-character suffix keeps the image file name different on each run.
            string strImage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bank" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".png");
            using (var objBitmap = new System.Drawing.Bitmap(40, 30)) objBitmap.Save(strImage, System.Drawing.Imaging.ImageFormat.Png);
            int intCommID = AddCommunication("Scanned-Doc", "ClientID = " + intClientID + ", FolderID = 71, Attachments = '" + strImage + "'");
            // RelateSettings is static, so the previous value is kept here and put back in finally
            // to avoid leaking into other tests.
            string strUseCommFolders = RelateSettings.UseCommFolders;
            RelateSettings.UseCommFolders = "Yes";
            try
            {
                using (var frmDlg = new frm_Index(db.StaffID, intCommID.ToString(), "Edit", intCommID))
                {
                    frmDlg.Show();
                    Assert.Equal("Smith Ltd [SM01]", Field<Relate.Controls.RelateLookUpCombo>(frmDlg, "cmb_Client").Text);
                    Assert.Equal("Bank", Field<TreeView>(frmDlg, "tvw_Generic").SelectedNode.Text);
                    frmDlg.Close();
                }
            }
            finally { RelateSettings.UseCommFolders = strUseCommFolders; }
        }

        [Fact]
        public void NewNoteIsSavedCompleted()
        {
            // The status combo needs a Completed row to offer; the last assertion compares
            // StatusID with the highest ID carrying that description.
            db.Scalar("INSERT INTO CommStatus (Description) VALUES ('Completed')");
            int intCommID = AddCommunication("Memo", "");
            using (var frmDlg = new frm_CommunicationNoteDlg(db.StaffID, "Add", "Staff", db.StaffID, intCommID, new global::VelroZo.Communication { Connection = new SqlConnection(db.ConnectionString) }))
            {
                frmDlg.Show();
                // A new note starts with Normal priority.
                Assert.Equal("Normal", Field<Control>(frmDlg, "cmb_Priority").Text);
                var cmbStatus = Field<Relate.Controls.RelateComboBox>(frmDlg, "cmb_CommStatus");
                cmbStatus.SelectedIndex = cmbStatus.Properties.Items.IndexOf("Completed");
                Field<DevExpress.XtraBars.BarItem>(frmDlg, "btn_SaveClose").PerformClick();
            }
            Assert.Equal("Yes", db.Scalar("SELECT Completed FROM Communication WHERE ID = " + intCommID));
            Assert.Equal(Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM CommStatus WHERE Description = 'Completed'")), Convert.ToInt32(db.Scalar("SELECT StatusID FROM Communication WHERE ID = " + intCommID)));
        }
    }
}
