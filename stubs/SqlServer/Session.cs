// Stand-in for Microsoft SQL Server: one client session, running translated T-SQL on SQLite.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    public class Col { public string Name; public SqlType Type; public string Table; }

    /// <summary>What one statement gave back: rows, a count, a transaction change or an error.</summary>
    public class Result
    {
        public List<Col> Columns;
        public List<object[]> Rows;
        public long Count = -1;
        public string Verb;
        public SqlError Error;
        public int Tx;                 // 1 begun, 2 committed, 3 rolled back
        public string NewDatabase;
    }

    public class Session : IDisposable
    {
        static readonly ConcurrentDictionary<string, List<Stmt>> Cache = new ConcurrentDictionary<string, List<Stmt>>();
        readonly Server server;
        SqliteConnection conn;
        public string Database { get; private set; }
        public long TxId { get; private set; }
        int tranCount;
        static long nextTx;

        public Session(Server server, string database)
        {
            this.server = server;
            Use(database);
        }

        public void Dispose() { conn?.Dispose(); conn = null; }

        public void Use(string name)
        {
            var path = server.PathOf(name) ?? throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            // Switching database here rolls back any open transaction, unlike SQL Server, where
            // USE inside a transaction leaves the transaction open.
            if (tranCount > 0) Rollback();
            conn?.Dispose();
            conn = Open(path);
            Database = Path.GetFileNameWithoutExtension(path);
            if (string.Equals(name, "master", StringComparison.OrdinalIgnoreCase)) Database = "master";
        }

        static SqliteConnection Open(string path)
        {
            var c = new SqliteConnection("Data Source=" + path + ";Pooling=False");
            c.Open();
            // A lock that stays busy for ten seconds ends up as error 1222 through Error, while
            // SQL Server by default waits without limit unless SET LOCK_TIMEOUT is given.
            raw.sqlite3_busy_timeout(c.Handle, 10000);
            Exec(c, "PRAGMA journal_mode=WAL");
            Exec(c, "PRAGMA synchronous=NORMAL");
            Functions.Register(c);
            // Every schema entry that is not a table or view, indexes and triggers included, is
            // listed with type 'K', and uid is always 1. SQL Server's sysobjects gives triggers
            // and other objects their own type codes.
            Exec(c, "CREATE TEMP VIEW sysobjects AS SELECT rowid AS id, name COLLATE NOCASE AS name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'K' END AS xtype, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'K' END AS type, 1 AS uid FROM main.sqlite_master");
            return c;
        }

        static void Exec(SqliteConnection c, string sql)
        {
            using var cmd = c.CreateCommand(); cmd.CommandText = sql; cmd.ExecuteNonQuery();
        }

        public void ResetConnection(string database)
        {
            if (tranCount > 0) Rollback();
            if (!string.Equals(database, Database, StringComparison.OrdinalIgnoreCase)) Use(database);
        }

        #region Transactions

        public Result Begin()
        {
            if (tranCount++ > 0) return new Result();
            RawExec("BEGIN");
            TxId = System.Threading.Interlocked.Increment(ref nextTx);
            return new Result { Tx = 1 };
        }

        public Result Commit()
        {
            if (tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tranCount > 0) return new Result();
            RawExec("COMMIT");
            return new Result { Tx = 2 };
        }

        public Result Rollback()
        {
            if (tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            tranCount = 0;
            if (raw.sqlite3_get_autocommit(conn.Handle) == 0) RawExec("ROLLBACK");
            return new Result { Tx = 3 };
        }

        void RawExec(string sql)
        {
            int rc = raw.sqlite3_exec(conn.Handle, sql);
            if (rc != raw.SQLITE_OK) throw Error(rc);
        }

        #endregion

        #region Batches

        /// <summary>Runs a T-SQL batch; parameters are keyed by lower-case name with '@'.</summary>
        public List<Result> Execute(string batch, Dictionary<string, object> pars)
        {
            var results = new List<Result>();
            try
            {
                if (Cache.Count > 20000) Cache.Clear();
                var stmts = Cache.GetOrAdd(batch, Translator.Translate);
                // The first error thrown stops the whole batch, so no later statement runs. SQL
                // Server goes on to the next statement after many statement-level errors, such as
                // a duplicate key.
                Run(stmts, pars ?? new Dictionary<string, object>(), results);
            }
            catch (SqlError e) { results.Add(new Result { Error = e }); }
            catch (Exception e) { results.Add(new Result { Error = new SqlError(50000, e.Message) }); }
            var failed = results.Find(r => r.Error != null);
            if (failed != null) Console.Error.WriteLine("[" + Database + "] error " + failed.Error.Number + ": " + failed.Error.Message + "\n    in: " + batch.Trim());
            return results;
        }

        void Run(List<Stmt> stmts, Dictionary<string, object> pars, List<Result> results)
        {
            foreach (var st in stmts)
            {
                switch (st.Kind)
                {
                    case StmtKind.Noop: break;
                    case StmtKind.Begin: results.Add(Begin()); break;
                    case StmtKind.Commit: results.Add(Commit()); break;
                    case StmtKind.Rollback: results.Add(Rollback()); break;
                    case StmtKind.Use: Use(Name(st.Args[0], pars)); results.Add(new Result { NewDatabase = Database }); break;
                    case StmtKind.CreateDatabase: server.CreateDatabase(Name(st.Args[0], pars)); results.Add(new Result()); break;
                    case StmtKind.DropDatabase: server.DropDatabase(Name(st.Args[0], pars)); results.Add(new Result()); break;
                    case StmtKind.Backup: Backup(Name(st.Args[0], pars), Name(st.Args[1], pars)); results.Add(new Result()); break;
                    case StmtKind.Restore: Restore(Name(st.Args[0], pars), Name(st.Args[1], pars)); results.Add(new Result()); break;
                    case StmtKind.Shrink: Shrink(Name(st.Args[0], pars)); results.Add(new Result()); break;
                    case StmtKind.If:
                        bool cond = true;
                        if (st.Sql != null)
                        {
                            var r = Query(st, pars);
                            cond = Convert.ToInt64(r.Rows[0][0]) != 0;
                            if (st.Negate) cond = !cond;
                        }
                        Run(cond ? st.Then : st.Else, pars, results);
                        break;
                    default:
                        if (st.UsesSysDatabases) RefreshSysDatabases();
                        results.Add(Query(st, pars));
                        break;
                }
            }
        }

        static string Name(Tok t, Dictionary<string, object> pars)
        {
            if (t.Kind == TokKind.Param)
                return pars.TryGetValue(t.Text.ToLowerInvariant(), out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : throw new SqlError(137, "Must declare the scalar variable \"" + t.Text + "\".");
            return t.Text;
        }

        void RefreshSysDatabases()
        {
            RawExec("CREATE TEMP TABLE IF NOT EXISTS sysdatabases (name nvarchar(128) COLLATE NOCASE, dbid int, filename nvarchar(260) COLLATE NOCASE); DELETE FROM temp.sysdatabases");
            int id = 1;
            foreach (var n in server.Databases())
            {
                var st = Prepare("INSERT INTO temp.sysdatabases VALUES (?1, ?2, ?3)");
                raw.sqlite3_bind_text(st, 1, n); raw.sqlite3_bind_int64(st, 2, id++); raw.sqlite3_bind_text(st, 3, server.PathOf(n));
                raw.sqlite3_step(st); raw.sqlite3_finalize(st);
            }
        }

        sqlite3_stmt Prepare(string sql)
        {
            int rc = raw.sqlite3_prepare_v2(conn.Handle, sql, out sqlite3_stmt st);
            if (rc != raw.SQLITE_OK) throw Error(rc);
            return st;
        }

        SqlError Error(int rc)
        {
            string msg = raw.sqlite3_errmsg(conn.Handle).utf8_to_string();
            int ext = raw.sqlite3_extended_errcode(conn.Handle);
            if (msg.StartsWith("no such table: ")) return new SqlError(208, "Invalid object name '" + msg.Substring(15) + "'.");
            if (msg.StartsWith("no such column: ")) return new SqlError(207, "Invalid column name '" + msg.Substring(16) + "'.");
            if (msg.StartsWith("ambiguous column name: ")) return new SqlError(209, "Ambiguous column name '" + msg.Substring(23) + "'.");
            int has = msg.IndexOf(" has no column named ");
            if (msg.StartsWith("table ") && has > 0) return new SqlError(207, "Invalid column name '" + msg.Substring(has + 21) + "'.");
            if (msg.StartsWith("table ") && msg.EndsWith(" already exists")) return new SqlError(2714, "There is already an object named '" + msg.Substring(6, msg.Length - 21).Trim('"') + "' in the database.");
            if (ext == raw.SQLITE_CONSTRAINT_UNIQUE || ext == raw.SQLITE_CONSTRAINT_PRIMARYKEY) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key. " + msg, 14);
            if (ext == raw.SQLITE_CONSTRAINT_NOTNULL) return new SqlError(515, "Cannot insert the value NULL into column. " + msg);
            if (ext == raw.SQLITE_CONSTRAINT_FOREIGNKEY) return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint. " + msg);
            if (rc == raw.SQLITE_BUSY || rc == raw.SQLITE_LOCKED) return new SqlError(1222, "Lock request time out period exceeded. " + msg);
            if (msg.Contains("syntax error")) return new SqlError(102, "Incorrect syntax: " + msg, 15);
            return new SqlError(50000, msg);
        }

        Result Query(Stmt stmt, Dictionary<string, object> pars)
        {
            var st = Prepare(stmt.Sql);
            try
            {
                int np = raw.sqlite3_bind_parameter_count(st);
                for (int i = 1; i <= np; i++)
                {
                    string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                    if (name == null || !pars.TryGetValue(name.ToLowerInvariant(), out var v))
                        throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
                    Bind(st, i, v);
                }
                int ncol = raw.sqlite3_column_count(st);
                var res = new Result { Verb = stmt.Verb };
                if (ncol > 0)
                {
                    res.Columns = new List<Col>(); res.Rows = new List<object[]>();
                    for (int c = 0; c < ncol; c++)
                        res.Columns.Add(new Col
                        {
                            Name = stmt.Hints != null && c < stmt.Hints.Count && stmt.Hints[c].Name != null ? stmt.Hints[c].Name : raw.sqlite3_column_name(st, c).utf8_to_string(),
                            Table = raw.sqlite3_column_table_name(st, c).utf8_to_string(),
                        });
                }
                int rc;
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[ncol];
                    for (int c = 0; c < ncol; c++)
                    {
                        switch (raw.sqlite3_column_type(st, c))
                        {
                            case raw.SQLITE_INTEGER: row[c] = raw.sqlite3_column_int64(st, c); break;
                            case raw.SQLITE_FLOAT: row[c] = raw.sqlite3_column_double(st, c); break;
                            case raw.SQLITE_TEXT: row[c] = raw.sqlite3_column_text(st, c).utf8_to_string(); break;
                            case raw.SQLITE_BLOB: row[c] = raw.sqlite3_column_blob(st, c).ToArray(); break;
                            default: row[c] = null; break;
                        }
                    }
                    res.Rows?.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Error(rc);
                if (ncol > 0)
                {
                    for (int c = 0; c < ncol; c++)
                    {
                        var h = stmt.Hints != null && c < stmt.Hints.Count ? stmt.Hints[c] : null;
                        string hint = h?.Param != null && pars.TryGetValue(h.Param, out var pv) ? SqlType.Of(pv) : h?.Type;
                        string decl = raw.sqlite3_column_decltype(st, c).utf8_to_string();
                        res.Columns[c].Type = SqlType.Parse(hint) ?? (h?.Wrapped == true || decl == null ? null : SqlType.Parse(decl))
                            ?? (h?.Cols != null ? ColumnsType(stmt.Tables, h, res.Rows.Select(r => r[c])) : null)
                            ?? SqlType.Parse(decl) ?? SqlType.Infer(res.Rows.Select(r => r[c]));
                    }
                }
                else if (stmt.Verb == "INSERT" || stmt.Verb == "UPDATE" || stmt.Verb == "DELETE") res.Count = raw.sqlite3_changes(conn.Handle);
                foreach (var sql in stmt.After) RawExec(sql);
                return res;
            }
            finally { raw.sqlite3_finalize(st); }
        }

        /// <summary>
        /// The type of an expression over columns, as SQL Server gives it: the column's own type when all are
        /// alike (decimal widened to 38 digits under SUM and the like), else float, decimal, money, bigint, int
        /// in that order of precedence; null when a column is not found or the values don't fit the type.
        /// </summary>
        SqlType ColumnsType(Dictionary<string, string> tables, ColHint h, IEnumerable<object> values)
        {
            if (tables == null) return null;
            var types = new List<SqlType>();
            foreach (var col in h.Cols)
            {
                var candidates = col[0] == null ? tables.Values.Distinct() : tables.TryGetValue(col[0], out var t) ? new[] { t } : new string[0];
                var type = candidates.Select(tb => SqlType.Parse(ColumnDecl(tb, col[1]))).FirstOrDefault(x => x != null);
                if (type == null) return null;
                types.Add(type);
            }
            var f = types[0];
            SqlType r;
            bool Has(params SqlKind[] k) => types.Any(x => k.Contains(x.Kind));
            if (types.All(x => x.Kind == f.Kind && x.Length == f.Length && x.Precision == f.Precision && x.Scale == f.Scale))
                r = new SqlType { Kind = f.Kind, Length = f.Length, Precision = f.Kind == SqlKind.Decimal && h.Wrapped ? (byte)38 : f.Precision, Scale = f.Scale };
            else if (!types.All(x => x.Kind <= SqlKind.Real)) return null;
            else if (Has(SqlKind.Float, SqlKind.Real)) r = SqlType.Parse("float");
            else if (Has(SqlKind.Decimal)) r = new SqlType { Kind = SqlKind.Decimal, Precision = 38, Scale = types.Max(x => x.Kind == SqlKind.Decimal ? x.Scale : x.Kind == SqlKind.Money || x.Kind == SqlKind.SmallMoney ? (byte)4 : (byte)0) };
            else if (Has(SqlKind.Money, SqlKind.SmallMoney)) r = SqlType.Parse("money");
            else r = SqlType.Parse(Has(SqlKind.BigInt) ? "bigint" : "int");
            if (r.Kind <= SqlKind.Real && !values.All(v => v == null || v is long || v is double)) return null;
            if ((r.Kind == SqlKind.DateTime || r.Kind == SqlKind.SmallDateTime) && !values.All(v => v == null || Functions.ToDate(v) != null)) return null;
            return r;
        }

        string ColumnDecl(string table, string column)
        {
            var st = Prepare("SELECT type FROM pragma_table_info(?1) WHERE name = ?2 COLLATE NOCASE");
            try
            {
                raw.sqlite3_bind_text(st, 1, table); raw.sqlite3_bind_text(st, 2, column);
                return raw.sqlite3_step(st) == raw.SQLITE_ROW ? raw.sqlite3_column_text(st, 0).utf8_to_string() : null;
            }
            finally { raw.sqlite3_finalize(st); }
        }

        static void Bind(sqlite3_stmt st, int i, object v)
        {
            switch (v)
            {
                case null: case DBNull _: raw.sqlite3_bind_null(st, i); break;
                case string s: raw.sqlite3_bind_text(st, i, s); break;
                case bool b: raw.sqlite3_bind_int64(st, i, b ? 1 : 0); break;
                case DateTime d: raw.sqlite3_bind_text(st, i, Functions.FormatDate(d)); break;
                case DateTimeOffset o: raw.sqlite3_bind_text(st, i, Functions.FormatDate(o.DateTime)); break;
                case Guid g: raw.sqlite3_bind_text(st, i, g.ToString().ToUpperInvariant()); break;
                case byte[] bytes: raw.sqlite3_bind_blob(st, i, bytes); break;
                case double dbl: raw.sqlite3_bind_double(st, i, dbl); break;
                case float f: raw.sqlite3_bind_double(st, i, f); break;
                case decimal m: if (m == decimal.Truncate(m) && Math.Abs(m) < long.MaxValue) raw.sqlite3_bind_int64(st, i, (long)m); else raw.sqlite3_bind_double(st, i, (double)m); break;
                case TimeSpan ts: raw.sqlite3_bind_text(st, i, ts.ToString()); break;
                default: raw.sqlite3_bind_int64(st, i, Convert.ToInt64(v, CultureInfo.InvariantCulture)); break;
            }
        }

        #endregion

        #region BACKUP, RESTORE, DBCC SHRINKDATABASE

        void Backup(string database, string file)
        {
            var path = server.PathOf(database) ?? throw new SqlError(911, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
            try
            {
                // An existing backup file is deleted and written anew. SQL Server's default NOINIT
                // appends a new backup set to the device instead.
                if (File.Exists(file)) File.Delete(file);
                using var src = Open(path);
                using var cmd = src.CreateCommand();
                cmd.CommandText = "VACUUM INTO $file";
                cmd.Parameters.AddWithValue("$file", file);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e) when (!(e is SqlError))
            {
                throw new SqlError(3201, "Cannot open backup device '" + file + "'. " + e.Message);
            }
        }

        void Restore(string database, string file)
        {
            if (!File.Exists(file)) throw new SqlError(3201, "Cannot open backup device '" + file + "'. Operating system error 2(The system cannot find the file specified.).");
            if (!server.DatabaseExists(database)) server.CreateDatabase(database);
            lock (server.FileLock)
            {
                using var src = new SqliteConnection("Data Source=" + file + ";Mode=ReadOnly;Pooling=False");
                src.Open();
                using var dst = Open(server.PathOf(database));
                src.BackupDatabase(dst);
            }
        }

        void Shrink(string database)
        {
            var path = server.PathOf(database) ?? throw new SqlError(911, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
            using var c = Open(path);
            Exec(c, "VACUUM");
        }

        #endregion
    }
}
