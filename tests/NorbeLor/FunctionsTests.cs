/*
 * Runs RelateFunctions against the shared NorbeLor practice database. Each test seeds its rows
 * with inline SQL through the fixture's Scalar and then checks one result: the single-job default
 * on a look-up combo, a holiday count in hours and minutes, or how a saved database password reads
 * back. Tests that change process-wide RelateSettings values or the registry password first
 * capture the old value. They put it back in a finally block, so later tests see the state the
 * start left.
 */
using System;
using global::NorbeLor;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// RelateFunctions as the communication dialogs use it: a client's job list, with its only
    /// job chosen for the user; leave taken, and the saved connection settings.
    /// </summary>
    [Collection("NorbeLor")]
    public class FunctionsTests
    {
        readonly NorbeLorDatabase db;

        public FunctionsTests(NorbeLorDatabase db) { this.db = db; }

        /// <summary>
        /// Inserts a Name row, then a Client row that points at it, then one Job per code, and
        /// returns the new Client ID. MAX(ID) picks the rows just inserted only while nothing else
        /// writes these tables at the same moment.
        /// </summary>
        int AddClientWithJobs(string strCode, params string[] strJobs)
        {
            db.Scalar("INSERT INTO Name (Name) VALUES ('" + strCode + " Ltd')");
            db.Scalar("INSERT INTO Client (NameID, Code, ClientType) VALUES (" + db.Scalar("SELECT MAX(ID) FROM Name") + ", '" + strCode + "', 'Client')");
            int intClientID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Client"));
            foreach (string strJob in strJobs)
                db.Scalar("INSERT INTO Job (Code, Name, ClientID) VALUES ('" + strJob + "', 'Job " + strJob + "', " + intClientID + ")");
            return intClientID;
        }

        [Fact]
        public void OnlyTheSingleJobOfAClientIsChosen()
        {
            // There are two cases. With one job, the combo shows that job as code and name joined
            // by spaces; with two jobs, nothing is chosen and the text stays empty.
            foreach (var objCase in new[] { new { Jobs = new[] { "J1" }, Chosen = "J1    Job J1" }, new { Jobs = new[] { "J1", "J2" }, Chosen = "" } })
                using (var cmbJob = new Relate.Controls.RelateLookUpCombo())
                {
                    // The client code ends in the job count ("FN1", "FN2"), so the two cases get
                    // clients with different codes.
                    int intClientID = AddClientWithJobs("FN" + objCase.Jobs.Length, objCase.Jobs);
                    // The filter limits the combo's list to the jobs of the client just added, so
                    // jobs left by other tests don't count.
                    RelateFunctions.PopulateDescLookUpCombo(cmbJob, "Job", "Code", "Name", "Where ClientID = " + intClientID + " ");
                    RelateFunctions.SetSingleJobToDefault(cmbJob, "Add");
                    Assert.Equal(objCase.Chosen, cmbJob.Text);
                }
        }

        /// <summary>
        /// Leave taken in hours and minutes: a Monday's 7.30 of holiday against 7.30 contracted
        /// is one day.
        /// </summary>
        [Fact]
        public void HolidayTakenInHoursAndMinutesCountsWholeDays()
        {
            // Saves the three settings this test overwrites, so the finally block can restore them
            // for the tests that follow.
            string strTimeUnitType = RelateSettings.TimeUnitType, strIsPYearAsBase = RelateSettings.IsPYearAsBase;
            int intHolidayCont = RelateSettings.HolidayCont;
            try
            {
                RelateSettings.TimeUnitType = "Hours and Minutes";
                RelateSettings.IsPYearAsBase = "No";
                // 9101 is the WIPDrID of the row inserted below, which makes that time row count
                // as holiday.
                RelateSettings.HolidayCont = 9101;
                // Starts at 1 January of this year and steps forward at most six days to reach the
                // first Monday.
                DateTime dtMonday = new DateTime(DateTime.Today.Year, 1, 1);
                while (dtMonday.DayOfWeek != DayOfWeek.Monday) dtMonday = dtMonday.AddDays(1);
                db.Scalar("INSERT INTO WIP (TranType, TranDate, WIPDrID, StaffID, Units) VALUES ('Time', '" + dtMonday.ToString("yyyy-MM-dd") + "', 9101, 9001, 7.30)");
                // Holds one row for staff 9001 with 7.30 in AccUnits1; 7.30 taken against this
                // 7.30 gives the expected 1.0.
                var dtblAccUnits = new System.Data.DataTable();
                dtblAccUnits.Columns.Add("ID", typeof(int));
                dtblAccUnits.Columns.Add("AccUnits1", typeof(double));
                dtblAccUnits.Rows.Add(9001, 7.30);
                Assert.Equal(1.0, RelateFunctions.GetHolidayStadyExamTaken(9001, "Holiday", RelateFunctions.GetLeaveTakenTable(null), dtblAccUnits));
            }
            finally
            {
                RelateSettings.TimeUnitType = strTimeUnitType;
                RelateSettings.IsPYearAsBase = strIsPYearAsBase;
                RelateSettings.HolidayCont = intHolidayCont;
            }
        }

        /// <summary>
        /// A saved database password is stored encrypted, as the start decrypts it.
        /// </summary>
        [Fact]
        public void DatabasePasswordIsSavedAsTheStartReadsIt()
        {
            // Keeps the stored value so it can be written back unchanged when the test ends.
            string strPassword = RelateFunctions.GetDatabasePassword();
            try
            {
                RelateFunctions.SetDatabasePassword("Pässwort");
                // The stored value must differ from the plain text, and decrypting it must give
                // the plain text back, including the non-ASCII "ä".
                Assert.NotEqual("Pässwort", RelateFunctions.GetDatabasePassword());
                Assert.Equal("Pässwort", global::RelateAdmin.EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword()));
            }
            finally
            {
                // Restores by writing the registry value directly. Passing the stored, already
                // encrypted value through SetDatabasePassword would encrypt it a second time.
                using (var objKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Relate Software\NorbeLor\Data\Password"))
                    objKey.SetValue("Password", strPassword);
            }
        }
    }
}
