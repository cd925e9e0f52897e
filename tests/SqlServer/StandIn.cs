/*
 * Gives the SQL Server tests a running server and a database of their own. The constructor walks
 * up from the build folder to the start script and starts the server only when nothing accepts a
 * TCP connection on the port. It then creates a uniquely named database and runs the schema script
 * in it. Open, Run and Scalar each open a fresh connection. xUnit shares one instance across the
 * SqlServer collection and disposes it, dropping the database, after the last test.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace Tests.SqlServer
{
    /// <summary>
    /// The SQL Server stand-in on 127.0.0.1:$SQLSERVER_PORT (default 14330): started through
    /// stubs/SqlServer/start.sh when nothing listens there yet. Each run gets its own database,
    /// made from tests/SqlServer/schema.sql through SqlClient, and dropped at the end.
    /// </summary>
    public class StandIn : IDisposable
    {
        public int Port { get; }
        public string Database { get; }
        public string Root { get; }

        public StandIn()
        {
            // SQLSERVER_PORT is used only when it parses as an int; when it is unset or malformed,
            // 14330 is used.
            Port = int.TryParse(Environment.GetEnvironmentVariable("SQLSERVER_PORT"), out var p) ? p : 14330;
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "SqlServer", "start.sh"))) dir = Path.GetDirectoryName(dir);
            Root = dir;
            // Any process accepting a TCP connection on the port counts as the server.
            if (!Listening())
            {
                var start = Process.Start(new ProcessStartInfo("bash", "stubs/SqlServer/start.sh " + Port) { WorkingDirectory = Root, UseShellExecute = false });
                // Waits at most 300000 ms (five minutes) and does not check the exit code, so a
                // failed start shows up later as a failed CREATE DATABASE.
                start.WaitForExit(300000);
            }
            // Eight hex digits of a new GUID keep runs apart, e.g. SqlServerTests3f2a9c1b, and the
            // name needs no quoting in the SQL below.
            Database = "SqlServerTests" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Run("master", "CREATE DATABASE " + Database);
            // The whole schema file goes through a single ExecuteNonQuery, so it cannot hold batch
            // separators that only client tools understand.
            Run(Database, File.ReadAllText(Path.Combine(Root, "tests", "SqlServer", "schema.sql")));
        }

        bool Listening()
        {
            try { using (var c = new TcpClient("127.0.0.1", Port)) return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>
        /// A null database means this run's database; "master" is passed for server-level
        /// statements.
        /// </summary>
        public string ConnectionString(string database = null) =>
            "data source = 127.0.0.1," + Port + "; initial catalog=" + (database ?? Database) + ";persist security info=False;user id=sa;password=relate";

        public SqlConnection Open(string database = null)
        {
            var c = new SqlConnection(ConnectionString(database));
            c.Open();
            return c;
        }

        public void Run(string database, string sql)
        {
            using (var c = Open(database))
            using (var cmd = new SqlCommand(sql, c)) cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Always runs against this run's database, whatever database Run last used.
        /// </summary>
        public object Scalar(string sql, params SqlParameter[] pars)
        {
            using (var c = Open())
            using (var cmd = new SqlCommand(sql, c))
            {
                cmd.Parameters.AddRange(pars);
                return cmd.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // Pooled connections still open on the database would make DROP DATABASE fail, so the
            // pools are emptied first.
            SqlConnection.ClearAllPools();
            // A failed drop is swallowed so that disposal never throws; the database then stays on
            // the server.
            try { Run("master", "DROP DATABASE " + Database); } catch (SqlException) { }
        }
    }

    /// <summary>
    /// Ties the fixture to the SqlServer collection named on SqlServerTests, so one StandIn serves
    /// every class in that collection.
    /// </summary>
    [CollectionDefinition("SqlServer")]
    public class StandInCollection : ICollectionFixture<StandIn> { }
}
