/*
 * Tests for the diary classes, run against the shared VelroZoDatabase fixture. The fixture's
 * Scalar helper seeds and inspects rows, and its Connection() factory gives each object its own
 * connection. The tests cover inserting, fetching and updating an entry, clearing a reminder, the
 * staff grid's filters over entries linked through TaskDetail, loading recurrence for a task that
 * has none, and save methods that report failure when the server cannot be opened. Each test that
 * goes through FetchData or the grid first adds WIPRefID to TASK. It swallows the SqlException
 * that ALTER raises once the column exists, so any of these tests can run first.
 */
using System;
using System.Linq;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    /// <summary>
    /// Classes in the "VelroZo" collection share one fixture instance, and xUnit runs them one
    /// after another rather than in parallel.
    /// </summary>
    [Collection("VelroZo")]
    public class DiaryTests
    {
        /// <summary>
        /// Rows written by one test stay in the database for later tests, so assertions look only
        /// at the IDs or descriptions the test itself created.
        /// </summary>
        readonly VelroZoDatabase db;
        public DiaryTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void DiaryEntryIsInsertedFetchedAndUpdatedWithBlankDatesStoredAsNull()
        {
            // FetchData reads TASK.WIPRefID, a column database/schema.sql does not have yet.
            try { db.Scalar("ALTER TABLE TASK ADD WIPRefID int NULL"); } catch (System.Data.SqlClient.SqlException) { }
            // RemindTime is never assigned here, which is the blank date this test expects to be
            // saved as NULL.
            var entry = new DiaryData
            {
                Connection = db.Connection(), TaskType = "Appointment", StaffID = 1, TaskDesc = "Year-end meeting", TaskStatus = "Open",
                StartDateTime = new DateTime(2024, 6, 3, 10, 0, 0), EndDateTime = new DateTime(2024, 6, 3, 11, 0, 0), Location = "Office"
            };
            // InsertData returns true on success and leaves the new row's key in ID, which the
            // later queries use.
            Assert.True(entry.InsertData(), entry.ErrorMsg);
            Assert.True(entry.ID > 0);
            // The unset RemindTime reaches the column as NULL, not as a year-one date.
            Assert.Equal(DBNull.Value, db.Scalar("SELECT RemindTime FROM TASK WHERE ID = " + entry.ID));

            // ApprovedBy is left to the column default, which database/schema.sql lacks.
            db.Scalar("UPDATE TASK SET ApprovedBy = 0 WHERE ID = " + entry.ID);
            // FetchData returns the loaded DiaryData, so an object carrying only a connection and
            // an ID is enough to read the row back.
            DiaryData read = new DiaryData { Connection = db.Connection(), ID = entry.ID }.FetchData();
            // Trim keeps the comparison independent of any padding the column adds to stored text.
            Assert.Equal("Year-end meeting", read.TaskDesc.Trim());
            Assert.Equal(new DateTime(2024, 6, 3, 10, 0, 0), read.StartDateTime);

            // The save is given a fresh connection from the fixture instead of the one the fetch
            // used.
            read.Connection = db.Connection();
            read.Location = "Client site";
            // The reminder passed in is the value the entry already holds, so Location is the only
            // change being saved.
            Assert.True(read.UpdateData(read.RemindTime), read.ErrorMsg);
            Assert.Equal("Client site", db.Scalar("SELECT Location FROM TASK WHERE ID = " + entry.ID).ToString().Trim());
        }

        [Fact]
        public void ClearingAReminderSavesTheEntryWithNoSnoozeTime()
        {
            try { db.Scalar("ALTER TABLE TASK ADD WIPRefID int NULL"); } catch (System.Data.SqlClient.SqlException) { }
            // The reminder is set one hour before the start time, and the same value is later
            // handed back to both update calls.
            var remind = new DateTime(2024, 6, 3, 9, 0, 0);
            var entry = new DiaryData
            {
                Connection = db.Connection(), TaskType = "Call", StaffID = 1, TaskDesc = "Ring the bank", TaskStatus = "Open", TaskRemind = "Yes",
                StartDateTime = new DateTime(2024, 6, 3, 10, 0, 0), EndDateTime = new DateTime(2024, 6, 3, 11, 0, 0), RemindTime = remind
            };
            Assert.True(entry.InsertData(), entry.ErrorMsg);
            db.Scalar("UPDATE TASK SET ApprovedBy = 0 WHERE ID = " + entry.ID);
            DiaryData read = new DiaryData { Connection = db.Connection(), ID = entry.ID }.FetchData();

            read.Connection = db.Connection();
            // Switching the reminder off and setting RemindTime to the year-one date is how the
            // entry is cleared. The update must then write no snooze time.
            read.TaskRemind = "No";
            read.RemindTime = new DateTime(1, 1, 1);
            Assert.True(read.UpdateData(remind, 0), read.ErrorMsg);
            Assert.Equal(DBNull.Value, db.Scalar("SELECT SnoozeDateTime FROM TASK WHERE ID = " + entry.ID));

            // Reminder and snooze are put back directly in SQL, so the recurrence update starts
            // from a row that has a snooze time and must clear it as well.
            db.Scalar("UPDATE TASK SET RemindTime = '2024-06-03 09:00', SnoozeDateTime = '2024-06-03 09:00' WHERE ID = " + entry.ID);
            read.Connection = db.Connection();
            Assert.True(read.UpdateRecurrenceData(remind), read.ErrorMsg);
            Assert.Equal(DBNull.Value, db.Scalar("SELECT SnoozeDateTime FROM TASK WHERE ID = " + entry.ID));
        }

        [Fact]
        public void StaffDiaryListFiltersLinkedEntriesByStatusAndJobPlan()
        {
            try { db.Scalar("ALTER TABLE TASK ADD WIPRefID int NULL"); } catch (System.Data.SqlClient.SqlException) { }
            // Entries are owned by the second staff member but linked to the first through
            // TaskDetail, so the grid can only find them through the link.
            int staff = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('JB', 'Joe Bloggs') SELECT @@IDENTITY AS ID"));
            int other = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('AM', 'Ann Murphy') SELECT @@IDENTITY AS ID"));
            // Inserts a TASK row with the given description, status and PlanID and returns its
            // identity. AssignToID is 0, so no assignee matches either.
            Func<string, string, int, int> task = (desc, status, plan) => Convert.ToInt32(db.Scalar(
                "INSERT INTO TASK (TaskType, StaffID, AssignToID, TaskDesc, TaskStatus, PlanID, StartDateTime, CreatedOn) VALUES ('Appointment', " + other
                + ", 0, '" + desc + "', '" + status + "', " + plan + ", '2024-06-03 10:00', '2024-06-01') SELECT @@IDENTITY AS ID"));
            // There are three linked entries: open with no plan, completed with no plan, and open
            // with plan 4.
            foreach (int id in new[] { task("Linked open", "Open", 0), task("Linked done", "Completed", 0), task("Linked plan", "Open", 4) })
                db.Scalar("INSERT INTO TaskDetail (TaskID, StaffID) VALUES (" + id + ", " + staff + ")");

            var diary = new DiaryData { Connection = db.Connection(), StaffID = staff, TaskStatus = "Open" };
            // With status "Open" the completed entry drops out, leaving two rows, sorted by
            // TASKDESC as "Linked open" then "Linked plan".
            var open = diary.FetchGridData("All", false, "");
            Assert.NotNull(open);
            Assert.Equal(new[] { "Linked open", "Linked plan" }, open.Select("", "TASKDESC").Select(r => r["TASKDESC"].ToString().Trim()));

            // A blank status lifts the status filter, so the "Job Plan" list is narrowed only by
            // plan and keeps just the plan-4 entry.
            diary.TaskStatus = "";
            var plans = diary.FetchGridData("Job Plan", false, "");
            Assert.Equal(new[] { "Linked plan" }, plans.Select().Select(r => r["TASKDESC"].ToString().Trim()));

            // With no StaffID and a blank status, the appointments list shows all three entries.
            // They are counted by prefix because rows from other tests are in the table too.
            var anyone = new DiaryData { Connection = db.Connection(), TaskStatus = "" }.FetchGridData("Appointments", false, "");
            Assert.NotNull(anyone);
            Assert.Equal(3, anyone.Select("TASKDESC LIKE 'Linked%'").Length);
        }

        [Fact]
        public void RecurrenceOfATaskWithoutOneLoadsAsZeros()
        {
            int id = Convert.ToInt32(db.Scalar("INSERT INTO TASK (TaskType, StaffID, TaskDesc, TaskStatus) VALUES ('Call', 1, 'Once only', 'Open') SELECT @@IDENTITY AS ID"));
            // WeekNo is preset to 3 to show that the fetch overwrites it with 0 when the task has
            // no recurrence.
            var task = new DiaryData { Connection = db.Connection(), ID = id, WeekNo = 3 };
            task.FetchRecurrenceData();
            Assert.Equal(0, task.WeekNo);
            Assert.Equal(0, task.NoOfEntries);
            // The reader was closed, so the shared connection takes the next query.
            Assert.Equal(0, task.SelectRefID());
            // ErrorMsg may be null when nothing failed, so null and empty are treated alike.
            Assert.Equal("", task.ErrorMsg ?? "");
        }

        [Fact]
        public void DiarySavesReturnFalseWhenTheDatabaseCannotBeOpened()
        {
            // The test expects opening this connection to fail. The two-second timeout keeps the
            // wait short, and the factory gives each object its own connection.
            Func<System.Data.SqlClient.SqlConnection> down = () => new System.Data.SqlClient.SqlConnection("data source=127.0.0.1,1;user id=sa;password=relate;Connect Timeout=2");
            var entry = new DiaryData { Connection = down() };
            Assert.False(entry.MakeComplete(1, 1));
            Assert.NotEmpty(entry.ErrorMsg);

            var settings = new DiarySettings { Connection = down(), StaffID = 1 };
            Assert.False(settings.InsertData());
            Assert.NotEmpty(settings.ErrorMsg);

            // Holds the three columns DiarySelections.UpdateData reads, with one row for the
            // Appointment type.
            var selections = new System.Data.DataTable();
            foreach (string column in new[] { "EntryTypeCode", "ForLogonStaff", "ForOtherStaff" }) selections.Columns.Add(column);
            selections.Rows.Add("Appointment", "Yes", "No");
            var selection = new DiarySelections { Connection = down(), LogonStaffID = 1 };
            Assert.False(selection.UpdateData(selections));
            Assert.NotEmpty(selection.ErrorMsg);
        }
    }
}
