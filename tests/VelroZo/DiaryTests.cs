using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class DiaryTests
    {
        readonly VelroZoDatabase db;
        public DiaryTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void DiaryEntryIsInsertedFetchedAndUpdatedWithBlankDatesStoredAsNull()
        {
            // FetchData reads TASK.WIPRefID, a column database/schema.sql does not have yet.
            try { db.Scalar("ALTER TABLE TASK ADD WIPRefID int NULL"); } catch (System.Data.SqlClient.SqlException) { }
            var entry = new DiaryData
            {
                Connection = db.Connection(), TaskType = "Appointment", StaffID = 1, TaskDesc = "Year-end meeting", TaskStatus = "Open",
                StartDateTime = new DateTime(2024, 6, 3, 10, 0, 0), EndDateTime = new DateTime(2024, 6, 3, 11, 0, 0), Location = "Office"
            };
            Assert.True(entry.InsertData(), entry.ErrorMsg);
            Assert.True(entry.ID > 0);
            Assert.Equal(DBNull.Value, db.Scalar("SELECT RemindTime FROM TASK WHERE ID = " + entry.ID));

            // ApprovedBy is left to the column default, which database/schema.sql lacks.
            db.Scalar("UPDATE TASK SET ApprovedBy = 0 WHERE ID = " + entry.ID);
            DiaryData read = new DiaryData { Connection = db.Connection(), ID = entry.ID }.FetchData();
            Assert.Equal("Year-end meeting", read.TaskDesc.Trim());
            Assert.Equal(new DateTime(2024, 6, 3, 10, 0, 0), read.StartDateTime);

            read.Connection = db.Connection();
            read.Location = "Client site";
            Assert.True(read.UpdateData(read.RemindTime), read.ErrorMsg);
            Assert.Equal("Client site", db.Scalar("SELECT Location FROM TASK WHERE ID = " + entry.ID).ToString().Trim());
        }
    }
}
