/*
 * Tests Client and several record classes tied to clients (BooksIn, ClientFundContact, ClientFund
 * and ClientDeadline) against the shared database. They cover insert, fetch and update round
 * trips, a critical update of title and suffix, and the fixed client grid's filters for access
 * type, client type and hidden closed clients. Other round trips show that fetching and saving
 * unchanged leaves link columns and CreatedBy as stored. Rows use distinct codes, such as DPO or
 * TTL, so tests sharing the database do not collide. One test changes a global Settings flag and
 * restores it in a finally block.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class ClientTests
    {
        readonly VelroZoDatabase db;
        public ClientTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void ClientIsInsertedFetchedAndUpdated()
        {
            var client = new Client { Connection = db.Connection() };
            // Calls InitDatabaseFields before the properties are set, so fields the test leaves
            // alone hold the class's defaults when InsertData runs.
            client.InitDatabaseFields();
            client.Code = "AC01";
            client.PersonalName = "Acme Ltd";
            client.ClientType = "Client";
            Assert.True(client.InsertData(), client.ErrorMsg);
            // A positive ID shows that InsertData wrote the new key back onto the object.
            Assert.True(client.ID > 0);

            var read = new Client { Connection = db.Connection() };
            read.InitDatabaseFields();
            read.ID = client.ID;
            // Only ID is set, so FetchData loads the row by its key.
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("AC01", read.Code.Trim());

            read.Phone1 = "01 234567";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            // The phone number is read straight from the table, not through the class.
            Assert.Equal("01 234567", db.Scalar("SELECT Phone1 FROM Client WHERE ID = " + client.ID).ToString().Trim());
        }

        [Fact]
        public void CriticalUpdateStoresTheChosenTitleAndSuffix()
        {
            var client = new Client { Connection = db.Connection() };
            client.InitDatabaseFields();
            client.Code = "TTL1";
            client.ClientType = "Client";
            Assert.True(client.InsertData(), client.ErrorMsg);
            client.TitleID = 3;
            client.SuffixID = 2;
            // UpdateCriticalData must write TitleID and SuffixID, set after the insert.
            Assert.True(client.UpdateCriticalData(), client.ErrorMsg);
            // Joins both columns into one string, so a single scalar checks 3 and 2 together.
            Assert.Equal("3 2", db.Scalar("SELECT CAST(TitleID AS varchar) + ' ' + CAST(SuffixID AS varchar) FROM Client WHERE ID = " + client.ID));
        }

        [Fact]
        public void FixedClientGridAppliesTheAccessTypeAndClosedFilters()
        {
            // Creates a staff member in department 7001 and office 7002. The client below shares
            // both, so either access type should let this staff member see it.
            int staff = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name, DeptID, OfficeID) VALUES ('DPO', 'Dept Office', 7001, 7002) SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO Client (Code, ClientType, DeptID, OfficeID, StatusID) VALUES ('DPO1', 'Client', 7001, 7002, 1)");
            var client = new Client { Connection = db.Connection() };
            foreach (string access in new[] { "Deptwise", "Officewise" })
            {
                // An empty client type, with access checked for this staff member.
                System.Data.DataTable grid = client.FetchGridData1("", access, staff);
                Assert.True(grid != null, client.ErrorMsg);
                Assert.Contains(grid.Select(), row => row["Code"].ToString().Trim() == "DPO1");
            }

            // Looks up the key of the Closed status so DPO3 can be marked closed.
            int closed = Convert.ToInt32(db.Scalar("SELECT ID FROM ClientStatus WHERE Description = 'Closed'"));
            db.Scalar("INSERT INTO Client (Code, ClientType, StatusID) VALUES ('DPO2', 'Prospect', 1), ('DPO3', 'Prospect', " + closed + ")");
            // Saves the current flag value, which may be NULL, so the finally block can put it
            // back for other tests.
            object hide = db.Scalar("SELECT HideClosedClients FROM Settings");
            db.Scalar("UPDATE Settings SET HideClosedClients = 'Yes'");
            try
            {
                // Keeps only rows whose code starts with DPO, sorted by Code, and returns their
                // trimmed codes.
                Func<System.Data.DataTable, string[]> codes = grid => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(grid.Select("Code LIKE 'DPO%'", "Code"), row => row["Code"].ToString().Trim()));
                // With the Prospect filter, only DPO2 remains. DPO1 is a Client and DPO3 is closed
                // and hidden.
                Assert.Equal(new[] { "DPO2" }, codes(client.FetchGridData1("Prospect", "All", staff)));
                // With every type and staff 0, DPO1 and DPO2 appear, while closed DPO3 stays
                // hidden.
                Assert.Equal(new[] { "DPO1", "DPO2" }, codes(client.FetchGridData1("", "All", 0)));
            }
            finally { db.Scalar("UPDATE Settings SET HideClosedClients = " + (hide is DBNull ? "NULL" : "'" + hide + "'")); }
        }

        [Fact]
        public void FetchedClientRecordsKeepTheirLinksAndCreatorOnUpdate()
        {
            // Seeds books with staff 5 and job 6.
            int id = Convert.ToInt32(db.Scalar("INSERT INTO BooksIn (No, TypeID, ClientID, ReceivedByID, StaffID, JobID, StatusID) VALUES ('B1', 1, 3, 4, 5, 6, 1) SELECT @@IDENTITY AS ID"));
            var books = new BooksIn { Connection = db.Connection(), ID = id };
            Assert.True(books.FetchData(), books.ErrorMsg);
            Assert.True(books.UpdateData(), books.ErrorMsg);
            // Fetching and then updating unchanged must write back the staff and job that were
            // loaded.
            Assert.Equal("5 6", db.Scalar("SELECT CAST(StaffID AS varchar) + ' ' + CAST(JobID AS varchar) FROM BooksIn WHERE ID = " + id));

            // The contact was created by user 7; the object's UserID of 9 is a different user.
            id = Convert.ToInt32(db.Scalar("INSERT INTO ClientFundContact (FundID, ClientID, NameID, Name, CreatedBy) VALUES (8, 3, 2, 'Ann Lee', 7) SELECT @@IDENTITY AS ID"));
            var contact = new ClientFundContact { Connection = db.Connection(), ID = id, UserID = 9 };
            Assert.True(contact.FetchData(), contact.ErrorMsg);
            contact.Phone1 = "01 234";
            Assert.True(contact.UpdateData(), contact.ErrorMsg);
            // Fund 8, client 3 and creator 7 all stay as stored, so the update keeps the links and
            // does not replace CreatedBy with UserID 9.
            Assert.Equal("8 3 7", db.Scalar("SELECT CAST(FundID AS varchar) + ' ' + CAST(ClientID AS varchar) + ' ' + CAST(CreatedBy AS varchar) FROM ClientFundContact WHERE ID = " + id));

            id = Convert.ToInt32(db.Scalar("INSERT INTO ClientFund (ClientID, FundTypeID, FundName, InitialSubcription, AdditionalSubscrition, VauationDeadline, RedemptionNoticePeriod, SuscriptionNoticePeriod, JurisdictionID, LocationID, CreatedBy) VALUES (3, 1, 'Growth', 0, 0, 0, 0, 0, 0, 0, 7) SELECT @@IDENTITY AS ID"));
            var fund = new ClientFund { Connection = db.Connection(), ID = id, UserID = 9 };
            Assert.True(fund.FetchData(), fund.ErrorMsg);
            Assert.True(fund.UpdateData(), fund.ErrorMsg);
            // CreatedBy stays 7 after the update, even though UserID is 9.
            Assert.Equal(7, Convert.ToInt32(db.Scalar("SELECT CreatedBy FROM ClientFund WHERE ID = " + id)));
        }

        [Fact]
        public void DeadlineWithoutDurationLoadsWithItsStaff()
        {
            int name = Convert.ToInt32(db.Scalar("INSERT INTO Name (Name) VALUES ('Dead Line Ltd') SELECT @@IDENTITY AS ID"));
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, NameID) VALUES ('DL01', " + name + ") SELECT @@IDENTITY AS ID"));
            // The deadline row sets only client, staff and notes; no duration columns are given.
            int id = Convert.ToInt32(db.Scalar("INSERT INTO ClientDeadlineDates (ClientID, StaffID, Notes) VALUES (" + client + ", 5, 'VAT') SELECT @@IDENTITY AS ID"));

            var deadline = new ClientDeadline { Connection = db.Connection(), ID = id };
            // FetchClientData reaches the client's code through the deadline's ClientID.
            Assert.True(deadline.FetchClientData(), deadline.ErrorMsg);
            Assert.Equal("DL01", deadline.Code.Trim());
            // FetchStaffData fills Note from the Notes column and StaffID from the row.
            Assert.True(deadline.FetchStaffData(), deadline.ErrorMsg);
            Assert.Equal("VAT", deadline.Note);
            Assert.Equal(5, deadline.StaffID);
        }
    }
}
