/*
 * Runs one backup, restore and shrink cycle on the run's own database from the shared StandIn
 * fixture, with every job connected to master. The backup goes to the temp folder and the Job rows
 * are then deleted. The restore must bring back the three rows, so the steps only prove something
 * in this order.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Xunit;

namespace Tests.SqlServer
{
    /// <summary>SytaVo's database jobs over the stand-in, through System.Data.SqlClient under Mono.</summary>
    [Collection("SqlServer")]
    public class SqlServerTests
    {
        private readonly StandIn server;
        public SqlServerTests(StandIn server) { this.server = server; }

        [Fact]
        public void SytaVoBacksUpRestoresAndShrinksADatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), server.Database + ".bak");
            using (SqlConnection master = server.Open("master"))
            {
                var backup = new global::RelateAdmin.BackUp { Connection = master, Database = server.Database, Files = file, BackupSetName = "test" };
                Assert.True(backup.SQLBackup());
                Assert.True(File.Exists(file));

                // Emptying Job after the backup means the count of three after the restore can
                // only come from the backup file.
                server.Run(server.Database, "DELETE FROM Job");
                Assert.Equal(0, server.Scalar("SELECT COUNT(*) FROM Job"));

                var restore = new SytaVo.Restore { Connection = master, Database = server.Database, Files = file };
                Assert.True(restore.SQLRestore());
                Assert.Equal(3, server.Scalar("SELECT COUNT(*) FROM Job"));

                var shrink = new SytaVo.Shrink { Connection = master, Database = server.Database, Default = "Y", Percent = 10 };
                Assert.True(shrink.ShrinkDBase());
            }
            // The file is removed only after every assert has passed, because nothing here wraps
            // the steps in try/finally.
            File.Delete(file);
        }
    }
}
