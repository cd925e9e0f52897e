/*
 * Saves a Banker and confirms that InsertData assigns an identity ID. It then points the same
 * object at a catalog that cannot be opened, so UpdateData reports false and sets ErrorMsg rather
 * than throwing.
 */
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class BankerTests
    {
        readonly VelroZoDatabase db;
        public BankerTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void ABankerIsSavedAndAFailedConnectionIsReportedAsFalse()
        {
            var banker = new Banker { Connection = db.Connection(), NameID = 1, BranchName = "Main Street", SortCode = "90-00-01" };
            Assert.True(banker.InsertData(), banker.ErrorMsg);
            Assert.True(banker.ID > 0);

            // Prefixing the catalog name gives a database that does not exist, and the two-second
            // timeout keeps the failure quick.
            banker.Connection = new SqlConnection(db.ConnectionString.Replace("initial catalog=", "initial catalog=Missing") + ";Connect Timeout=2");
            Assert.False(banker.UpdateData());
            Assert.NotEqual("", banker.ErrorMsg);
        }
    }
}
