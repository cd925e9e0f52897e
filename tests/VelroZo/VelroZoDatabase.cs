/*
 * Gives every test class in the VelroZo collection one shared SQL Server database. The constructor
 * finds the repository root, makes sure a server answers on the port, creates a uniquely named
 * database and runs the schema script into it. Dispose drops the database at the end. Tests use
 * Connection for objects that open their own connection, and Scalar for setup SQL and checks, with
 * each call opening and closing its own connection.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace Tests.VelroZo
{
    /// <summary>
    /// A practice database made from database/schema.sql on the SQL Server stand-in
    /// (127.0.0.1:$SQLSERVER_PORT, default 14330, started through stubs/SqlServer/start.sh when
    /// nothing listens there), dropped at the end.
    /// </summary>
    public class VelroZoDatabase : IDisposable
    {
        public string ConnectionString { get; }
        readonly string master;
        /// <summary>
        /// Eight hex digits of a new GUID keep separate runs from colliding on the database name.
        /// </summary>
        readonly string database = "VelroZoTests" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public VelroZoDatabase()
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("SQLSERVER_PORT"), out var p) ? p : 14330;
            // Walks up parent folders from the test binaries until one contains
            // database/schema.sql, and that folder is the root for both the schema and the start
            // script.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "database", "schema.sql"))) root = Path.GetDirectoryName(root);
            // A successful TCP connect means a server already listens, so the start script runs
            // only when the connect throws, and it is given up to five minutes.
            try { new TcpClient("127.0.0.1", port).Close(); }
            catch (SocketException)
            {
                Process.Start(new ProcessStartInfo("bash", "stubs/SqlServer/start.sh " + port) { WorkingDirectory = root, UseShellExecute = false }).WaitForExit(300000);
            }
            string server = "data source=127.0.0.1," + port + ";persist security info=True;user id=sa;password=relate;initial catalog=";
            master = server + "master";
            ConnectionString = server + database;
            Run(master, "CREATE DATABASE " + database);
            Run(ConnectionString, File.ReadAllText(Path.Combine(root, "database", "schema.sql")));
        }

        public SqlConnection Connection() => new SqlConnection(ConnectionString);

        public object Scalar(string sql)
        {
            using (var c = new SqlConnection(ConnectionString))
            {
                c.Open();
                return new SqlCommand(sql, c).ExecuteScalar();
            }
        }

        static void Run(string connectionString, string sql)
        {
            using (var c = new SqlConnection(connectionString))
            {
                c.Open();
                new SqlCommand(sql, c).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Idle pooled connections would keep the database in use, so the pools are cleared
            // before the drop, and a SqlException from the drop is ignored.
            SqlConnection.ClearAllPools();
            try { Run(master, "DROP DATABASE " + database); } catch (SqlException) { }
        }
    }

    [CollectionDefinition("VelroZo")]
    public class VelroZoCollection : ICollectionFixture<VelroZoDatabase> { }
}
