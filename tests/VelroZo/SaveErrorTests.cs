/*
 * Checks that the VelroZo entities report a failed save or fetch through their return value or
 * ErrorMsg, and do not throw, when their connection names a catalog that does not exist. Each test
 * copies the shared fixture's connection string and changes only the initial catalog, so the
 * server and credentials stay the same and only opening the database fails. Most saves are
 * expected to return false. StaffDoc's insert is expected to return 0, and a fetch is expected to
 * give an empty table with a message.
 */
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class SaveErrorTests
    {
        /// <summary>
        /// The fixture is shared by the "VelroZo" collection, and only its ConnectionString is used
        /// here.
        /// </summary>
        readonly VelroZoDatabase db;
        public SaveErrorTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void SavesReturnFalseWhenTheDatabaseCannotBeOpened()
        {
            // A database that does not exist makes Open fail before any transaction is begun.
            var missing = new SqlConnectionStringBuilder(db.ConnectionString) { InitialCatalog = "NoSuchPractice" }.ConnectionString;
            // A fresh SqlConnection goes to each entity, so no failure from one entity carries
            // into the next.
            Assert.False(new AccessGroup { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new AccessRight { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new AccrualPrepayment { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new Applicants { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new WorkflowTypeStage { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new BankMaster { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new BankTransfer { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new MailCheckInfo { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new Supplier { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new VATRates { Connection = new SqlConnection(missing) }.InsertData());
            Assert.False(new JobType { Connection = new SqlConnection(missing), Description = "Audit" }.InsertData());
            Assert.False(new Communication { Connection = new SqlConnection(missing), ID = 1 }.UpdateData());
            Assert.False(new Staff { Connection = new SqlConnection(missing), ID = 1 }.UpdateData());
            // StaffDoc.InsertData returns a number rather than a bool, so failure is checked as 0.
            Assert.Equal(0, new StaffDoc { Connection = new SqlConnection(missing), StaffID = 1 }.InsertData());
        }

        [Fact]
        public void ApplicationsFetchReportsTheErrorWhenTheDatabaseCannotBeOpened()
        {
            var missing = new SqlConnectionStringBuilder(db.ConnectionString) { InitialCatalog = "NoSuchPractice" }.ConnectionString;
            var applicants = new Applicants { Connection = new SqlConnection(missing), ProjectID = 1 };
            // The failure shows in the object's state, as zero rows plus a non-empty ErrorMsg,
            // because FetchData still returns a table.
            Assert.Equal(0, applicants.FetchData().Rows.Count);
            Assert.False(string.IsNullOrEmpty(applicants.ErrorMsg));
        }
    }
}
