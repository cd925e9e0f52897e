// Stand-in for Microsoft SQL Server: the data folder with one SQLite file a database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SqlServerStandIn
{
    public class Server
    {
        public string DataFolder { get; }
        public readonly object FileLock = new object();

        public Server(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
        }

        /// <summary>The file of a database, found without regard to case; master always has one.</summary>
        public string PathOf(string name)
        {
            var found = Directory.GetFiles(DataFolder, "*.db")
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            if (found != null) return found;
            return string.Equals(name, "master", StringComparison.OrdinalIgnoreCase) ? Path.Combine(DataFolder, "master.db") : null;
        }

        public bool DatabaseExists(string name) => PathOf(name) != null;

        public IEnumerable<string> Databases()
        {
            var names = Directory.GetFiles(DataFolder, "*.db").Select(Path.GetFileNameWithoutExtension).ToList();
            if (!names.Contains("master", StringComparer.OrdinalIgnoreCase)) names.Add("master");
            return names.OrderBy(n => n, StringComparer.OrdinalIgnoreCase);
        }

        public void CreateDatabase(string name)
        {
            if (DatabaseExists(name)) throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Length == 0) throw new SqlError(102, "Incorrect database name '" + name + "'.");
            // A new database is an empty SQLite file here, unlike SQL Server, which builds each
            // new database as a copy of the model database.
            File.WriteAllBytes(Path.Combine(DataFolder, name + ".db"), new byte[0]);
        }

        public void DropDatabase(string name)
        {
            // master gets no special check, so dropping it deletes its file if one exists and
            // raises no error, unlike SQL Server, which refuses to drop a system database.
            var p = PathOf(name) ?? throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            foreach (var f in new[] { p, p + "-wal", p + "-shm" }) if (File.Exists(f)) File.Delete(f);
        }
    }

    /// <summary>An error that goes back to the client as a TDS ERROR token (a SqlException there).</summary>
    public class SqlError : Exception
    {
        public int Number { get; }
        public byte Class { get; }
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
    }
}
