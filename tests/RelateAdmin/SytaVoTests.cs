/*
 * Covers the admin tool's checks that run before any database work, and its data classes against
 * the VelroZo practice database. Private members are reached by reflection. In the backup and
 * restore dialogs, reflection also builds the form without running its constructor, so no window
 * is created. Tests that change the registry connection settings read the old values first and
 * write them back in a finally block.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.Serialization;
using RelateAdmin;
using SytaVo;
using Tests.VelroZo;
using Xunit;

namespace Tests.RelateAdmin
{
    /// <summary>What SytaVo rests on before it reaches the database: the support password and the stored settings.</summary>
    public class SytaVoTests
    {
        /// <summary>
        /// Builds the dialog with the stored admin password and true, then calls its private
        /// IsSupportPwdCorrect with the typed text. If the method is renamed, GetMethod returns
        /// null and Invoke throws.
        /// </summary>
        private static bool SupportPasswordAccepted(string strStoredPassword, string strTyped)
        {
            using (frm_PasswordDlg dlg = new frm_PasswordDlg(strStoredPassword, true))
            {
                MethodInfo check = typeof(frm_PasswordDlg).GetMethod("IsSupportPwdCorrect", BindingFlags.NonPublic | BindingFlags.Instance);
                return (bool)check.Invoke(dlg, new object[] { strTyped });
            }
        }

        // The support code is three times the number built from today's date (month + 14, day + 11, two-digit year + 55).
        private static string TodaysSupportCode()
        {
            DateTime dt = DateTime.Today;
            // Each part is padded to at least two digits and joined. Month 1, day 1 and two-digit
            // year 0 give 15, 12 and 55, so 151255 times 3 is 453765. From two-digit year 45 on,
            // the last part has three digits and the number has seven.
            int intNumber = Convert.ToInt32(string.Format("{0:00}{1:00}{2:00}", dt.Month + 14, dt.Day + 11, dt.Year % 100 + 55));
            return (intNumber * 3).ToString();
        }

        [Fact]
        public void SupportPasswordTakesTodaysCodeAndRefusesOthers()
        {
            // Today's code is accepted, while a wrong number and text that is not a number are
            // both refused.
            Assert.True(SupportPasswordAccepted("", TodaysSupportCode()));
            Assert.False(SupportPasswordAccepted("", "123456"));
            Assert.False(SupportPasswordAccepted("", "not a number"));
            // A database whose admin password is DRIVE_RELATE takes no support code at all.
            Assert.False(SupportPasswordAccepted("drive_relate", TodaysSupportCode()));
        }

        [Fact]
        public void ConnectionSettingsAreWrittenAndReadBackThroughTheRegistry()
        {
            string strServer = RelateFunctions.GetServerName(), strDatabase = RelateFunctions.GetDatabaseName(), strPassword = RelateFunctions.GetDatabasePassword();
            try
            {
                // The padded server name must come back without its surrounding spaces.
                RelateFunctions.SetServerName("  127.0.0.1,1 ");
                RelateFunctions.SetDatabaseName("DRIVE_TEST");
                // Here the caller encrypts before saving, and the read-back decrypts. So this
                // setter and getter pass the stored string through as given.
                RelateFunctions.SetDatabasePassword(EncryptionHelper.Encrypt("Pässwort"));
                Assert.Equal("127.0.0.1,1", RelateFunctions.GetServerName());
                Assert.Equal("DRIVE_TEST", RelateFunctions.GetDatabaseName());
                // A password outside ASCII comes back as it was typed.
                Assert.Equal("Pässwort", EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword()));
            }
            finally
            {
                // Restores the raw strings read at the start, which this setter stores as they
                // are.
                RelateFunctions.SetServerName(strServer);
                RelateFunctions.SetDatabaseName(strDatabase);
                RelateFunctions.SetDatabasePassword(strPassword);
            }
        }
    }

    /// <summary>The RelateAdmin data classes against a practice database.</summary>
    [Collection("VelroZo")]
    public class RelateAdminDataTests
    {
        readonly VelroZoDatabase db;
        public RelateAdminDataTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void StaffWithoutCallTypeIsFetched()
        {
            // The INSERT and SELECT @@IDENTITY run as one batch, so the scalar is the new Staff
            // ID. The call type column is left unset.
            int id = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('RA1', 'No Call Type') SELECT @@IDENTITY AS ID"));
            Staff staff = new Staff { Connection = db.Connection(), ID = id };
            Assert.True(staff.FetchData(), staff.ErrorMsg);
            Assert.Equal("No Call Type", staff.Name);
        }

        // Windows authentication fails on the stand-in, so both dialogs fall back to the login they are given.
        [Fact]
        public void BackupAndRestoreFallBackToTheGivenLogin()
        {
            // Uses the server of the fixture's own connection, so SetConnection connects to the
            // practice database.
            string strServer = new SqlConnectionStringBuilder(db.ConnectionString).DataSource;
            foreach (Type type in new[] { typeof(frm_BackupDlg), typeof(frm_RestoreDlg) })
            {
                // Creates the form without running its constructor, so no controls or window
                // handle exist. SuppressFinalize keeps the finalizer from running on the
                // half-built object.
                object dlg = FormatterServices.GetUninitializedObject(type);
                GC.SuppressFinalize(dlg);
                // The two dialogs hold their helper in fields with different names. The helper is
                // created fresh, because the skipped constructor did not set it.
                FieldInfo field = type.GetField(type == typeof(frm_BackupDlg) ? "objBackUp" : "objRestore", BindingFlags.NonPublic | BindingFlags.Instance);
                field.SetValue(dlg, Activator.CreateInstance(field.FieldType));
                Assert.True((bool)type.GetMethod("SetConnection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { strServer, "drive_admin", "secret" }));
                SqlConnection objConn = (SqlConnection)field.FieldType.GetProperty("Connection").GetValue(field.GetValue(dlg));
                // The connection must use the given SQL login rather than Windows authentication.
                Assert.Contains("user id=drive_admin", objConn.ConnectionString);
            }
        }

        [Fact]
        public void ProbingABatchKeepsTheUsersOwnClientLock()
        {
            db.Scalar("INSERT INTO WIP (BatchID, TranType, ClientID) VALUES (9901, 'Journal', 9902)");
            // User 1 takes a "CA" lock on client 9902, the client of the journal batch inserted
            // above.
            UserLock objLock = new UserLock { Connection = db.Connection(), UserID = 1, LockCode = "CA", LockUNO = 9902 };
            Assert.True(objLock.Insertlock(), objLock.ErrorMsg);
            // The user's own client lock does not count as a lock on the batch. After the probe,
            // the "CA:9902" lock item must still exist.
            Assert.False(objLock.IsWIPBatchLockedForAlloc("Journal", 9901), objLock.ErrorMsg);
            Assert.NotEqual(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM UserLock WHERE LockItem = 'CA:9902'")));
        }
    }
}
