using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.SqlServer
{
    /// <summary>The stand-in as the programs use it: through System.Data.SqlClient under Mono.</summary>
    [Collection("SqlServer")]
    public class SqlServerTests
    {
        private readonly StandIn server;
        public SqlServerTests(StandIn server) { this.server = server; }

        [Fact]
        public void SytaVoListsBacksUpRestoresAndShrinksADatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), server.Database + ".bak");
            using (SqlConnection master = server.Open("master"))
            {
                var names = new List<string>();
                using (SqlDataReader r = new SqlCommand("SELECT Name FROM sysdatabases  ORDER BY Name ", master).ExecuteReader())
                    while (r.Read()) names.Add(r["Name"].ToString());
                Assert.Contains(server.Database, names);
                Assert.Contains("master", names);

                var backup = new global::RelateAdmin.BackUp { Connection = master, Database = server.Database, Files = file, BackupSetName = "test" };
                Assert.True(backup.SQLBackup());
                Assert.True(File.Exists(file));

                server.Run(server.Database, "DELETE FROM Job");
                Assert.Equal(0, server.Scalar("SELECT COUNT(*) FROM Job"));

                var restore = new SytaVo.Restore { Connection = master, Database = server.Database, Files = file };
                Assert.True(restore.SQLRestore());
                Assert.Equal(3, server.Scalar("SELECT COUNT(*) FROM Job"));

                var shrink = new SytaVo.Shrink { Connection = master, Database = server.Database, Default = "Y", Percent = 10 };
                Assert.True(shrink.ShrinkDBase());
            }
            File.Delete(file);
        }

        [Fact]
        public void RestoreFromAMissingFileIsASqlError()
        {
            using (SqlConnection master = server.Open("master"))
            {
                var cmd = new SqlCommand("RESTORE DATABASE @Database FROM DISK=@Files WITH REPLACE", master);
                cmd.Parameters.AddWithValue("@Database", server.Database);
                cmd.Parameters.AddWithValue("@Files", "/nonexistent/x.bak");
                Assert.Equal(3201, Assert.Throws<SqlException>(() => cmd.ExecuteNonQuery()).Number);
            }
        }

        [Fact]
        public void ResultColumnsCarryTheDeclaredSqlServerTypes()
        {
            var dt = new DataTable();
            using (SqlConnection c = server.Open())
                new SqlDataAdapter("SELECT ID, Code, Balance, Rate, Closed, CreatedOn, Notes, Photo, @@IDENTITY AS LastID FROM Client WHERE ID = 1", c).Fill(dt);
            Assert.Equal(typeof(int), dt.Columns["ID"].DataType);
            Assert.Equal(typeof(string), dt.Columns["Code"].DataType);
            Assert.Equal(typeof(decimal), dt.Columns["Balance"].DataType);
            Assert.Equal(typeof(decimal), dt.Columns["Rate"].DataType);
            Assert.Equal(typeof(bool), dt.Columns["Closed"].DataType);
            Assert.Equal(typeof(DateTime), dt.Columns["CreatedOn"].DataType);
            Assert.Equal(typeof(string), dt.Columns["Notes"].DataType);
            Assert.Equal(typeof(byte[]), dt.Columns["Photo"].DataType);
            Assert.Equal(typeof(decimal), dt.Columns["LastID"].DataType);
            Assert.Equal(10.5m, dt.Rows[0]["Balance"]);
            Assert.Equal(false, dt.Rows[0]["Closed"]);
        }

        [Fact]
        public void AggregatesAndUnionArmsTakeTheTypesOfTheirColumns()
        {
            var dt = new DataTable();
            using (SqlConnection c = server.Open())
                new SqlDataAdapter("SELECT SUM(C.Balance) AS Total, ISNULL(SUM(Rate), 0) Rates, MAX(C.[Date]) AS Latest, SUM(Rate + Balance) AS Mixed, SUM(J.Fee) AS Fees " +
                                   "FROM Client C INNER JOIN Job J ON J.ClientID = C.ID UNION SELECT 0, 0, NULL, 0, 0", c).Fill(dt);
            Assert.Equal(typeof(decimal), dt.Columns["Total"].DataType);
            Assert.Equal(typeof(decimal), dt.Columns["Rates"].DataType);
            Assert.Equal(typeof(DateTime), dt.Columns["Latest"].DataType);
            Assert.Equal(typeof(decimal), dt.Columns["Mixed"].DataType);
            Assert.Equal(typeof(double), dt.Columns["Fees"].DataType);
            Assert.Contains(dt.Rows.Cast<DataRow>(), r => (decimal)r["Total"] == 21.0m && (decimal)r["Rates"] == 4.5m && (DateTime)r["Latest"] == new DateTime(2024, 2, 15));
            dt = new DataTable();
            using (SqlConnection c = server.Open())
                new SqlDataAdapter("SELECT 0 AS Debit, SUM(Balance) AS Credit FROM Client UNION ALL SELECT SUM(Rate), 0 FROM Client", c).Fill(dt);
            Assert.Equal(typeof(decimal), dt.Columns["Debit"].DataType);
            Assert.Equal(typeof(decimal), dt.Columns["Credit"].DataType);
            Assert.Equal(0.5, Convert.ToDouble(server.Scalar("SELECT Rate / 4 FROM Client WHERE Code = 'XYZ02'")));
        }

        [Fact]
        public void TypedParametersRoundTrip()
        {
            var when = new DateTime(2024, 2, 29, 13, 45, 10);
            var bytes = new byte[9000];
            new Random(1).NextBytes(bytes);
            string longText = new string('n', 5000);
            using (SqlConnection c = server.Open())
            {
                var ins = new SqlCommand("INSERT INTO Client (Code, Name, Balance, Rate, Closed, CreatedOn, Notes, Photo) VALUES (@Code, @Name, @Balance, @Rate, @Closed, @CreatedOn, @Notes, @Photo) SELECT @@IDENTITY", c);
                ins.Parameters.Add("@Code", SqlDbType.VarChar, 10).Value = "PAR01";
                ins.Parameters.Add("@Name", SqlDbType.NVarChar, 100).Value = "Ünïcode ‘name’";
                ins.Parameters.Add("@Balance", SqlDbType.Money).Value = -1234.5678m;
                ins.Parameters.Add("@Rate", SqlDbType.Decimal).Value = 3.25m;
                ins.Parameters.Add("@Closed", SqlDbType.Bit).Value = true;
                ins.Parameters.Add("@CreatedOn", SqlDbType.DateTime).Value = when;
                ins.Parameters.Add("@Notes", SqlDbType.NText).Value = longText;
                ins.Parameters.Add("@Photo", SqlDbType.Image).Value = bytes;
                int id = Convert.ToInt32(ins.ExecuteScalar());

                var sel = new SqlCommand("SELECT Code, Name, Balance, Rate, Closed, CreatedOn, Notes, Photo FROM Client WHERE ID = @ID", c);
                sel.Parameters.Add("@ID", SqlDbType.Int).Value = id;
                using (SqlDataReader r = sel.ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.Equal("PAR01", r.GetString(0));
                    Assert.Equal("Ünïcode ‘name’", r.GetString(1));
                    Assert.Equal(-1234.5678m, r.GetDecimal(2));
                    Assert.Equal(3.25m, r.GetDecimal(3));
                    Assert.True(r.GetBoolean(4));
                    Assert.Equal(when, r.GetDateTime(5));
                    Assert.Equal(longText, r.GetString(6));
                    Assert.Equal(bytes, (byte[])r[7]);
                }
                new SqlCommand("DELETE FROM Client WHERE Code = 'PAR01'", c).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ErrorsReachTheCallerAsSqlExceptionsAndTheConnectionGoesOn()
        {
            using (SqlConnection c = server.Open())
            {
                Assert.Equal(208, Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM NoSuchTable", c).ExecuteReader()).Number);
                Assert.Equal(209, Assert.Throws<SqlException>(() => new SqlCommand("SELECT ID FROM Client C INNER JOIN Job J ON J.ClientID = C.ID", c).ExecuteReader()).Number);
                Assert.Equal(515, Assert.Throws<SqlException>(() => new SqlCommand("INSERT INTO Job (Fee) VALUES (1)", c).ExecuteNonQuery()).Number);
                Assert.Equal(2627, Assert.Throws<SqlException>(() => new SqlCommand("INSERT INTO Client (ID, Code) VALUES (1, 'DUP')", c).ExecuteNonQuery()).Number);
                Assert.Throws<SqlException>(() => new SqlCommand("SELEC 1", c).ExecuteNonQuery());
                Assert.Equal("ok", new SqlCommand("SELECT 'ok'", c).ExecuteScalar());
            }
            Assert.Throws<SqlException>(() => server.Open("NoSuchDatabase"));
        }

        [Fact]
        public void TransactionsCommitAndRollBack()
        {
            using (SqlConnection c = server.Open())
            {
                SqlTransaction tx = c.BeginTransaction();
                var cmd = new SqlCommand("INSERT INTO Job (ClientID, Fee, Status) VALUES (2, 1, 'Tx')", c, tx);
                Assert.Equal(1, cmd.ExecuteNonQuery());
                tx.Rollback();
                Assert.Equal(0, new SqlCommand("SELECT COUNT(*) FROM Job WHERE Status = 'Tx'", c).ExecuteScalar());

                tx = c.BeginTransaction();
                new SqlCommand("INSERT INTO Job (ClientID, Fee, Status) VALUES (2, 1, 'Tx')", c, tx).ExecuteNonQuery();
                tx.Commit();
                Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM Job WHERE Status = 'Tx'", c).ExecuteScalar());
                Assert.Equal(1, new SqlCommand("BEGIN TRAN DELETE FROM Job WHERE Status = 'Tx' COMMIT", c).ExecuteNonQuery());
            }
        }

        [Fact]
        public void TSqlFunctionsAndOperatorsAreTranslated()
        {
            using (SqlConnection c = server.Open())
            using (SqlDataReader r = new SqlCommand(
                "SELECT TOP 1 Code + ' - ' + Name, ID + 1, ISNULL(Rate, 0), CONVERT(varchar(10), [Date], 103), LEN(Name + '  '), " +
                "SUBSTRING(Name, 2, 3), DATEDIFF(day, [Date], '2024-03-01'), YEAR([Date]), MONTH([Date]), CAST(Balance AS int), " +
                "DATEPART(dd, [Date]), LEFT(Code, 3), UPPER(N'abc'), ROUND(2.675, 2), DisplayText = CASE WHEN Code = '' THEN Name ELSE Name + ' [' + Code + ']' END FROM dbo.Client WHERE code = 'abc01' AND Name LIKE 'ABBOT%' ORDER BY ID DESC", c).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal("ABC01 - Abbot Ltd", r.GetValue(0));
                Assert.Equal(2L, Convert.ToInt64(r.GetValue(1)));
                Assert.Equal(1.25, Convert.ToDouble(r.GetValue(2)));
                Assert.Equal("15/02/2024", r.GetValue(3));
                Assert.Equal(9, r.GetValue(4));
                Assert.Equal("bbo", r.GetValue(5));
                Assert.Equal(15, r.GetValue(6));
                Assert.Equal(2024, r.GetValue(7));
                Assert.Equal(2, r.GetValue(8));
                Assert.Equal(10, r.GetValue(9));
                Assert.Equal(15, r.GetValue(10));
                Assert.Equal("ABC", r.GetValue(11));
                Assert.Equal("ABC", r.GetValue(12));
                Assert.Equal(2.68, Convert.ToDouble(r.GetValue(13)));
                Assert.Equal("DisplayText", r.GetName(14));
                Assert.Equal("Abbot Ltd [ABC01]", r.GetValue(14));
                Assert.False(r.Read());
            }
        }

        [Fact]
        public void UpdateWithAJoinedFromChangesOnlyTheMatchedRows()
        {
            using (SqlConnection c = server.Open())
            {
                SqlTransaction tx = c.BeginTransaction();
                var cmd = new SqlCommand("UPDATE J SET Status = C.Code, Fee = Fee + 1 FROM Job J INNER JOIN Client C ON C.ID = J.ClientID WHERE C.Closed = @Closed", c, tx);
                cmd.Parameters.AddWithValue("@Closed", false);
                Assert.Equal(2, cmd.ExecuteNonQuery());
                var dt = new DataTable();
                new SqlDataAdapter(new SqlCommand("SELECT Status, Fee FROM Job ORDER BY ID", c, tx)).Fill(dt);
                Assert.Equal("ABC01", dt.Rows[0]["Status"]);
                Assert.Equal(101.0, dt.Rows[0]["Fee"]);
                Assert.Equal("ABC01", dt.Rows[1]["Status"]);
                Assert.Equal("Closed", dt.Rows[2]["Status"]);
                Assert.Equal(75.0, dt.Rows[2]["Fee"]);
                tx.Rollback();
            }
        }

        [Fact]
        public void ScratchTablesAreMadeFilledJoinedAndDropped()
        {
            using (SqlConnection c = server.Open())
            {
                SqlTransaction tx = c.BeginTransaction();
                new SqlCommand("CREATE TABLE TempThree7 (WIPID int,ADJID int, DOCNO Varchar(20))", c, tx).ExecuteNonQuery();
                new SqlCommand("INSERT INTO TempThree7 (WIPID, ADJID, DOCNO) VALUES (3, 0, 'INV9')", c, tx).ExecuteNonQuery();
                Assert.Equal(1, new SqlCommand("Update Job set Status=TempThree7.DOCNO from Job,TempThree7 where Job.ID = TempThree7.WIPID  ", c, tx).ExecuteNonQuery());
                new SqlCommand("select ID,ClientID,Status into Temp_Alloc7 from Job where ClientID>1 ", c, tx).ExecuteNonQuery();
                Assert.Equal("INV9", new SqlCommand("SELECT Status FROM Temp_Alloc7 WHERE ID = 3", c, tx).ExecuteScalar());
                new SqlCommand("DROP TABLE TempThree7 DROP TABLE Temp_Alloc7", c, tx).ExecuteNonQuery();
                Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM Temp_Alloc7", c, tx).ExecuteScalar());
                tx.Rollback();
            }
        }

        [Fact]
        public void IfExistsUpdatesOrInsertsAndIdentityFollows()
        {
            const string strSQL = "IF EXISTS (Select * from Job where Status=@Status) Begin Update Job set Fee=@Fee where Status=@Status End ELSE " +
                                  " INSERT INTO Job (ClientID, Fee, Status) VALUES (1, @Fee, @Status) SELECT @@IDENTITY AS ID";
            using (SqlConnection c = server.Open())
            {
                SqlTransaction tx = c.BeginTransaction();
                var cmd = new SqlCommand(strSQL, c, tx);
                cmd.Parameters.AddWithValue("@Status", "Upsert");
                cmd.Parameters.AddWithValue("@Fee", 5.0);
                object id = cmd.ExecuteScalar();
                Assert.IsType<decimal>(id);
                Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM Job WHERE Status = 'upsert'", c, tx).ExecuteScalar());
                cmd.Parameters["@Fee"].Value = 6.0;
                cmd.ExecuteNonQuery();
                Assert.Equal(6.0, new SqlCommand("SELECT Fee FROM Job WHERE Status = 'UPSERT'", c, tx).ExecuteScalar());
                Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM Job WHERE Status = 'Upsert'", c, tx).ExecuteScalar());
                Assert.NotNull(new SqlCommand("Select id from sysobjects where name = 'JOB'", c, tx).ExecuteScalar());
                tx.Rollback();
            }
        }
    }
}
