/*
 * Tests for jobs, staff, job templates, work schedules and drive-data export. They cover Job and
 * Staff round trips, refusing a job without a code, and job grids without a client, which are
 * limited to the lead staff and hide closed jobs. They also check that a failed active-staff count
 * returns 0 and leaves the object usable, that a schedule built from last year's job attaches its
 * tasks to the new job, and that drive-data errors reach the caller. Settings and table names
 * changed by a test are restored in finally blocks, so later tests see the shared database as
 * before.
 */
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class JobStaffTests
    {
        readonly VelroZoDatabase db;
        public JobStaffTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void JobIsInsertedFetchedAndUpdated()
        {
            var job = new Job { Connection = db.Connection(), ClientID = 1, Code = "AUD24", Name = "Audit 2024" };
            Assert.True(job.InsertData(), job.ErrorMsg);

            var read = new Job { Connection = db.Connection(), ID = job.ID };
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("Audit 2024", read.Name.Trim());

            read.Phone1 = "555";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            Assert.Equal("555", db.Scalar("SELECT Phone1 FROM Job WHERE ID = " + job.ID).ToString().Trim());
        }

        [Fact]
        public void JobWithoutCodeIsRefused()
        {
            // With no Code set, InsertData returns false and names the missing "Job Code" in
            // ErrorMsg.
            var job = new Job { Connection = db.Connection(), Name = "No code" };
            Assert.False(job.InsertData());
            Assert.Contains("Job Code", job.ErrorMsg);
        }

        [Fact]
        public void JobGridWithoutAClientKeepsToTheLeadStaff()
        {
            int lead = System.Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('JGL', 'Job Lead') SELECT @@IDENTITY AS ID"));
            // LED1 is led by the new staff member and LED2 by staff 1, so a lead-staff filter
            // keeps only LED1.
            db.Scalar("INSERT INTO Job (ClientID, Code, Name, LeadStaffID) VALUES (1, 'LED1', 'Led job', " + lead + "), (1, 'LED2', 'Other job', 1)");

            var job = new Job { Connection = db.Connection() };
            // Both FetchGridData overloads, with and without the extra 0 argument, must give the
            // same single row.
            foreach (System.Data.DataTable grid in new[] { job.FetchGridData("Staffwise", lead, ""), job.FetchGridData("Staffwise", lead, "", 0) })
                Assert.Equal(new[] { "LED1" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(grid.Select(), row => row["JobCode"].ToString())));
        }

        [Fact]
        public void JobGridWithoutAClientHidesClosedJobsUnderAnyAccess()
        {
            int office = System.Convert.ToInt32(db.Scalar("INSERT INTO Office (Description) VALUES ('Hide office') SELECT @@IDENTITY AS ID"));
            int closed = System.Convert.ToInt32(db.Scalar("INSERT INTO JobStatus (Description) VALUES ('Closed') SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO Job (ClientID, Code, Name, OfficeID, StatusID) VALUES (1, 'HID1', 'Open job', " + office + ", 1), (1, 'HID2', 'Closed job', " + office + ", " + closed + ")");
            // The current HideClosedJobs value is kept so finally can put it back. NULL is written
            // back as NULL rather than as text.
            object hide = db.Scalar("SELECT HideClosedJobs FROM Settings");
            db.Scalar("UPDATE Settings SET HideClosedJobs = 'Yes'");
            try
            {
                // "All" access still hands on the logon staff ID as the filter.
                var job = new Job { Connection = db.Connection(), arrColumns = new System.Collections.ArrayList { "Office" } };
                // Both the general grid and the office grid must leave out HID2. The filter on the
                // HID prefix ignores jobs from other tests.
                foreach (System.Data.DataTable grid in new[] { job.FetchGridData("All", 1), job.FetchGridDataForOffice("All", 1, "Hide office") })
                    Assert.Equal(new[] { "HID1" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(grid.Select("JobCode LIKE 'HID%'"), row => row["JobCode"].ToString())));
            }
            finally { db.Scalar("UPDATE Settings SET HideClosedJobs = " + (hide is System.DBNull ? "NULL" : "'" + hide + "'")); }
        }

        [Fact]
        public void StaffWithoutACallTypeLoadsInFull()
        {
            // The row has no call type, and the fetch must still succeed and load every other
            // field.
            int id = System.Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name, HolidayEntitlement) VALUES ('NCT', 'No Call Type', 25) SELECT @@IDENTITY AS ID"));
            var read = new Staff { Connection = db.Connection(), ID = id };
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal(25, read.HolidayEntitlement);
        }

        [Fact]
        public void StaffKeepsItsConnectionWhenTheActiveCountFails()
        {
            var staff = new Staff { Connection = db.Connection() };
            // The count before the insert is the baseline for the final check.
            int active = staff.ActiveStaff();
            db.Scalar("INSERT INTO Staff (Code, Name, StatusID) VALUES ('ACT', 'Active One', 1)");
            // The stand-in's own form of a rename: the count fails while StaffStatus is missing.
            db.Scalar("ALTER TABLE StaffStatus RENAME TO StaffStatusGone");
            // While the table is renamed, ActiveStaff returns 0 instead of throwing. finally
            // renames it back even if the assertion fails.
            try { Assert.Equal(0, staff.ActiveStaff()); }
            finally { db.Scalar("ALTER TABLE StaffStatusGone RENAME TO StaffStatus"); }
            // The same object counts again after the failure and finds the baseline plus the
            // active row inserted above.
            Assert.Equal(active + 1, staff.ActiveStaff());
        }

        [Fact]
        public void StaffIsInsertedFetchedAndUpdatedWithTheNewerColumns()
        {
            var staff = new Staff { Connection = db.Connection(), Code = "JS", Name = "Jane Smith", HolidayEntitlement = 21 };
            // Staff.InsertData returns the new ID instead of a bool, so a value above zero means
            // success.
            int id = staff.InsertData();
            Assert.True(id > 0, staff.ErrorMsg);

            var read = new Staff { Connection = db.Connection(), ID = id };
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("Jane Smith", read.Name.Trim());
            Assert.Equal(21, read.HolidayEntitlement);

            read.Phone1 = "777";
            read.InboxDir = "/inbox";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            Assert.Equal("777", db.Scalar("SELECT Phone1 FROM Staff WHERE ID = " + id).ToString().Trim());
            // InboxDir is compared without Trim, so the stored value must match exactly.
            Assert.Equal("/inbox", db.Scalar("SELECT InboxDir FROM Staff WHERE ID = " + id).ToString());
        }

        [Fact]
        public void ScheduleMadeFromLastYearsJobPutsItsTasksOnTheNewJob()
        {
            int client = System.Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('WSC1') SELECT @@IDENTITY AS ID"));
            int last = System.Convert.ToInt32(db.Scalar("INSERT INTO Job (ClientID, Code, Name) VALUES (" + client + ", 'AUD23', 'Audit 2023') SELECT @@IDENTITY AS ID"));
            int next = System.Convert.ToInt32(db.Scalar("INSERT INTO Job (ClientID, Code, Name) VALUES (" + client + ", 'AUD24', 'Audit 2024') SELECT @@IDENTITY AS ID"));
            // The earlier job has recorded time with Passed "Yes" and YearFlag "P": 10 units worth
            // 500.
            db.Scalar("INSERT INTO WIP (ClientID, JobID, TranType, Passed, YearFlag, Units, GrossAmount) VALUES (" + client + ", " + last + ", 'TIME', 'Yes', 'P', 10, 500)");

            var plan = new WorkScheduleDetail { Connection = db.Connection() };
            // The last argument is the earlier job the schedule is built from, and next is the job
            // its tasks must go to.
            plan.CreateScheduleForClient("Summary", 0, 0, client, next, new System.DateTime(2024, 7, 1), 0, 0, 0, last);
            Assert.Equal("", plan.ErrorMsg);
            // The task is reached through PlanID, then the schedule detail, then the schedule for
            // this client, and it must carry the new job's ID.
            Assert.Equal(next, System.Convert.ToInt32(db.Scalar("SELECT T.JobID FROM TASK T JOIN WorkScheduleDtl D ON D.ID = T.PlanID JOIN WorkSchedule S ON S.ID = D.WorkScheduleID WHERE S.ClientID = " + client)));
        }

        [Fact]
        public void AdestDriveDataFailuresAreReported()
        {
            // Points at a file in the temp folder that the test expects not to exist.
            var adest = new AdestIntegration { AdestDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-adest.mdb"), AdestTable = "AD_CLIENTFILES" };
            // Without drives to write, the stored drives are not deleted.
            Assert.Throws<System.InvalidOperationException>(() => adest.AddDriveData());
            // An error on the way, here in opening the database, reaches the caller.
            adest.DriveData = new System.Data.DataTable();
            // Once DriveData is set, the failure to open the database file surfaces as an
            // exception of any type.
            Assert.ThrowsAny<System.Exception>(() => adest.AddDriveData());
        }

        [Fact]
        public void JobTemplateNameCheckAndPartnerLookupReadTheirOwnRows()
        {
            int template = System.Convert.ToInt32(db.Scalar("INSERT INTO DefaultJob (Code, Description) VALUES ('YE', 'Year end template') SELECT @@IDENTITY AS ID"));
            var defaults = new DefaultJob { Connection = db.Connection() };
            // With 0 as the ID to skip, the template's own name counts as a duplicate. Skipping
            // the template's own ID clears it.
            Assert.True(defaults.IsDuplicateJobName("Year end template", 0));
            Assert.False(defaults.IsDuplicateJobName("Year end template", template));

            int id = System.Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('NP', 'No Partner') SELECT @@IDENTITY AS ID"));
            // A staff member with no partner gives an empty string, compared after Trim.
            Assert.Equal("", defaults.GetPartnerCodeAndName(id).Trim());
        }
    }
}
