/*
 * Tests for nominal analysis accounts: levels are set down the AccHeadID tree from a head, and
 * IsTransactionExist treats an account as used when its usage cannot be checked.
 */
using System;
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class NominalAnalCodeTests
    {
        readonly VelroZoDatabase db;
        public NominalAnalCodeTests(VelroZoDatabase db) { this.db = db; }

        /// <summary>
        /// Inserts an account under the given head, passed as SQL text so that "NULL" makes a
        /// top-level account, and returns its identity.
        /// </summary>
        int Account(string code, object head) =>
            Convert.ToInt32(db.Scalar("INSERT INTO NominalAnalysis (Code, AccHeadID) VALUES ('" + code + "', " + head + ") SELECT @@IDENTITY AS ID"));

        [Fact]
        public void EveryAccountUnderAHeadGetsTheLevelOfItsDepth()
        {
            int root = Account("L100", "NULL");
            int a = Account("L110", root), b = Account("L120", root);
            Account("L111", a);
            int b1 = Account("L121", b);
            // The root is level 1, its children level 2 and grandchildren level 3. L121 sits under
            // L120, which is under L100, so it gets 3.
            new NominalAnalCode { Connection = db.Connection(), ID = root, LevelID = 1 }.UpdateLevel();
            Assert.Equal(3, Convert.ToInt32(db.Scalar("SELECT LevelID FROM NominalAnalysis WHERE ID = " + b1)));
        }

        [Fact]
        public void AnAccountWhoseUsageCannotBeCheckedCountsAsUsed()
        {
            // The connection names a catalog the test expects to be unreachable, and
            // ConnectRetryCount=0 stops the open from retrying.
            var account = new NominalAnalCode { Connection = new SqlConnection(db.ConnectionString + ";initial catalog=VelroZoMissing;ConnectRetryCount=0"), ID = 1 };
            // Both argument values answer true when the check itself fails.
            Assert.True(account.IsTransactionExist(true));
            Assert.True(account.IsTransactionExist(false));
        }
    }
}
