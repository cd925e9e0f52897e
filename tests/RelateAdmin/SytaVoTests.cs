using System;
using System.Reflection;
using RelateAdmin;
using SytaVo;
using Xunit;

namespace Tests.RelateAdmin
{
    /// <summary>What SytaVo rests on before it reaches the database: the support password and the stored settings.</summary>
    public class SytaVoTests
    {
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
            int intNumber = Convert.ToInt32(string.Format("{0:00}{1:00}{2:00}", dt.Month + 14, dt.Day + 11, dt.Year % 100 + 55));
            return (intNumber * 3).ToString();
        }

        [Fact]
        public void SupportPasswordTakesTodaysCodeAndRefusesOthers()
        {
            Assert.True(SupportPasswordAccepted("", TodaysSupportCode()));
            Assert.False(SupportPasswordAccepted("", "123456"));
            Assert.False(SupportPasswordAccepted("", "not a number"));
            // A database whose admin password is DRIVE_RELATE takes no support code at all.
            Assert.False(SupportPasswordAccepted("drive_relate", TodaysSupportCode()));
        }

        [Fact]
        public void ConnectionSettingsAreWrittenAndReadBackThroughTheRegistry()
        {
            string strServer = TorviVia.GetServerName(), strDatabase = TorviVia.GetDatabaseName();
            try
            {
                TorviVia.SetServerName("  127.0.0.1,1 ");
                TorviVia.SetDatabaseName("DRIVE_TEST");
                Assert.Equal("127.0.0.1,1", TorviVia.GetServerName());
                Assert.Equal("DRIVE_TEST", TorviVia.GetDatabaseName());
            }
            finally
            {
                TorviVia.SetServerName(strServer);
                TorviVia.SetDatabaseName(strDatabase);
            }
        }
    }
}
