using System;
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class PostingStatusTests
    {
        readonly VelroZoDatabase db;
        public PostingStatusTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void AStaffStatusNeverChangedLeavesTheSharedConnectionFreeForTheClientCheck()
        {
            int staffStatus = Convert.ToInt32(db.Scalar("INSERT INTO StaffStatus (Description, POSTFLAG) VALUES ('Active', 'W') SELECT @@IDENTITY AS ID"));
            int staff = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Name, StatusID) VALUES ('Ann', " + staffStatus + ") SELECT @@IDENTITY AS ID"));
            int clientStatus = Convert.ToInt32(db.Scalar("INSERT INTO ClientStatus (Description, POSTFLAG) VALUES ('Dormant', 'D') SELECT @@IDENTITY AS ID"));
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, StatusID) VALUES ('PS1', " + clientStatus + ") SELECT @@IDENTITY AS ID"));
            SqlConnection shared = db.Connection();

            new PostingStatus { Connection = shared }.GetStaffStatus(staff);
            Assert.Equal("D", new PostingStatus { Connection = shared }.GetClientStatus(client));
        }
    }
}
