// Stand-in for Microsoft SQL Server: turns the T-SQL that the programs send into SQLite statements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns a T-SQL batch into a list of Stmt objects that hold either SQLite text or a session
    /// command such as BEGIN, USE, BACKUP or CREATE DATABASE. Tokenize splits the text, Translate
    /// cuts the tokens into statements with StatementEnd, and ParseStatement and ParseIf nest IF
    /// and BEGIN ... END blocks into Then and Else lists. TranslateSimple sends UPDATE to Update,
    /// CREATE TABLE to CreateTable, and everything else through Rewrite. Rewrite drops dbo and
    /// master prefixes, maps functions, moves TOP to LIMIT and folds + into tsql_add. For SELECT,
    /// Hints and Tables record the SQL Server types of the select items and the tables that were
    /// read.
    /// </summary>
    public enum TokKind { Word, Quoted, Str, Num, Param, Sys, Op, LP, RP, Comma, Semi, Dot, Raw }

    public class Tok
    {
        public TokKind Kind;
        public string Text;
        public Tok(TokKind k, string t) { Kind = k; Text = t; }
        public string Up => Text.ToUpperInvariant();
        public bool Is(string word) => (Kind == TokKind.Word) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        public bool IsOp(string op) => Kind == TokKind.Op && Text == op;
        public override string ToString() => Kind switch
        {
            TokKind.Quoted => "\"" + Text.Replace("\"", "\"\"") + "\"",
            TokKind.Str => "'" + Text.Replace("'", "''") + "'",
            TokKind.Param => Text.ToLowerInvariant(),
            _ => Text,
        };
    }

    public enum StmtKind { Sql, Begin, Commit, Rollback, Use, Noop, Backup, Restore, Shrink, CreateDatabase, DropDatabase, If }

    /// <summary>One translated statement: SQLite text, or a command the session carries out itself.</summary>
    public class Stmt
    {
        public StmtKind Kind;
        public string Sql;
        public string Verb;              // SELECT, INSERT, UPDATE, DELETE ... of the T-SQL
        public List<ColHint> Hints;      // per select-list item, when known
        public Dictionary<string, string> Tables;   // alias or name -> table, of every FROM and JOIN
        public List<Tok> Args = new List<Tok>();
        public List<Stmt> Then, Else;    // IF
        public bool Negate;
        public bool UsesSysDatabases;
        public List<string> After = new List<string>();   // run after Sql, such as the triggers of a new table
    }

    /// <summary>What is known of a select-list item: its type, its name, the parameter it is, or the columns its type follows.</summary>
    public class ColHint { public string Type; public string Name; public string Param; public List<string[]> Cols; public bool Wrapped; }

    public static class Translator
    {
        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT","FROM","WHERE","AND","OR","NOT","IN","EXISTS","VALUES","ON","AS","JOIN","INNER","LEFT","RIGHT","OUTER","CROSS","FULL",
            "WHEN","THEN","ELSE","END","CASE","IS","LIKE","BETWEEN","INTO","SET","BY","HAVING","UNION","ALL","DISTINCT","TOP","ORDER","GROUP",
            "INSERT","UPDATE","DELETE","ASC","DESC","ESCAPE","EXCEPT","INTERSECT","WITH","CREATE","TABLE","DROP","PRIMARY","KEY","DEFAULT",
            "REFERENCES","CONSTRAINT","UNIQUE","CHECK","FOREIGN","PERCENT","IF","BEGIN","COMMIT","ROLLBACK","TRAN","TRANSACTION","USE","COLLATE",
        };

        static readonly Dictionary<string, string> Renamed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["ISNULL"] = "ifnull", ["LEN"] = "tsql_len", ["SUBSTRING"] = "tsql_substring", ["LEFT"] = "tsql_left", ["RIGHT"] = "tsql_right",
            ["CHARINDEX"] = "tsql_charindex", ["ISNUMERIC"] = "tsql_isnumeric", ["ISDATE"] = "tsql_isdate", ["CEILING"] = "tsql_ceiling",
            ["FLOOR"] = "tsql_floor", ["SPACE"] = "tsql_space", ["REPLICATE"] = "tsql_replicate", ["NEWID"] = "tsql_newid",
            ["ROUND"] = "tsql_round", ["DATENAME"] = "tsql_datename", ["CHAR"] = "char", ["UPPER"] = "upper", ["LOWER"] = "lower",
        };

        #region Tokens

        public static List<Tok> Tokenize(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'')
                {
                    var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } break; } sb.Append(s[i++]); }
                    if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                    i++; list.Add(new Tok(TokKind.Str, sb.ToString())); continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"'; var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } break; } sb.Append(s[i++]); }
                    // When the closing bracket or double quote is missing, the rest of the text
                    // silently becomes one identifier here, whereas SQL Server rejects the batch
                    // as unclosed.
                    i++; list.Add(new Tok(TokKind.Quoted, sb.ToString())); continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int st = i; while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+')) { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                    list.Add(new Tok(TokKind.Num, s.Substring(st, i - st))); continue;
                }
                if (c == '@')
                {
                    int st = i; i++; bool sys = i < n && s[i] == '@'; if (sys) i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
                    list.Add(new Tok(sys ? TokKind.Sys : TokKind.Param, s.Substring(st, i - st))); continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    int st = i; while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    list.Add(new Tok(TokKind.Word, s.Substring(st, i - st))); continue;
                }
                switch (c)
                {
                    case '(': list.Add(new Tok(TokKind.LP, "(")); i++; continue;
                    case ')': list.Add(new Tok(TokKind.RP, ")")); i++; continue;
                    case ',': list.Add(new Tok(TokKind.Comma, ",")); i++; continue;
                    case ';': list.Add(new Tok(TokKind.Semi, ";")); i++; continue;
                    case '.': list.Add(new Tok(TokKind.Dot, ".")); i++; continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "!<" || two == "!>" || two == "||") { list.Add(new Tok(TokKind.Op, two)); i += 2; continue; }
                list.Add(new Tok(TokKind.Op, c.ToString())); i++;
            }
            return list;
        }

        static int Match(List<Tok> t, int lp)
        {
            int d = 0;
            for (int i = lp; i < t.Count; i++)
            {
                if (t[i].Kind == TokKind.LP) d++;
                else if (t[i].Kind == TokKind.RP && --d == 0) return i;
            }
            throw new SqlError(102, "Incorrect syntax near '('.");
        }

        static int IndexTop(List<Tok> t, string word)
        {
            int d = 0;
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind == TokKind.LP) d++; else if (t[i].Kind == TokKind.RP) d--;
                else if (d == 0 && t[i].Is(word)) return i;
            }
            return int.MaxValue;
        }

        static List<List<Tok>> SplitTop(List<Tok> t, Func<Tok, bool> sep)
        {
            var parts = new List<List<Tok>> { new List<Tok>() }; int d = 0;
            foreach (var x in t)
            {
                if (x.Kind == TokKind.LP) d++; else if (x.Kind == TokKind.RP) d--;
                if (d == 0 && sep(x)) { parts.Add(new List<Tok>()); continue; }
                parts[parts.Count - 1].Add(x);
            }
            return parts;
        }

        public static string Join(IEnumerable<Tok> toks)
        {
            var sb = new StringBuilder(); Tok prev = null;
            foreach (var t in toks)
            {
                if (prev != null && t.Kind != TokKind.Dot && prev.Kind != TokKind.Dot) sb.Append(' ');
                sb.Append(t.ToString()); prev = t;
            }
            return sb.ToString();
        }

        static Tok Raw(string s) => new Tok(TokKind.Raw, s);

        #endregion

        #region Statements

        /// <summary>Splits a batch into statements, with or without semicolons, and translates each.</summary>
        public static List<Stmt> Translate(string batch)
        {
            var toks = Tokenize(batch);
            var result = new List<Stmt>();
            int i = 0;
            while (i < toks.Count)
            {
                if (toks[i].Kind == TokKind.Semi || toks[i].Is("GO")) { i++; continue; }
                result.Add(ParseStatement(toks, ref i));
            }
            return result;
        }

        static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "TRUNCATE", "IF", "BEGIN", "COMMIT", "ROLLBACK", "SET", "USE", "BACKUP", "RESTORE", "DBCC", "DECLARE", "PRINT", "ELSE", "END", "EXEC", "EXECUTE" };

        /// <summary>The end (exclusive) of the simple statement that starts at i.</summary>
        static int StatementEnd(List<Tok> t, int i)
        {
            string first = t[i].Up;
            bool insertOpen = first == "INSERT", updateOpen = first == "UPDATE", createView = first == "CREATE";
            int d = 0, j = i + 1, caseDepth = 0;
            for (; j < t.Count; j++)
            {
                var x = t[j];
                if (x.Kind == TokKind.LP) { d++; continue; }
                if (x.Kind == TokKind.RP) { d--; continue; }
                if (d > 0) continue;
                if (x.Kind == TokKind.Semi) break;
                if (insertOpen && x.Is("VALUES")) { insertOpen = false; continue; }
                if (x.Is("CASE")) { caseDepth++; continue; }
                if (caseDepth > 0 && (x.Is("END") || x.Is("ELSE"))) { if (x.Is("END")) caseDepth--; continue; }
                if (x.Kind != TokKind.Word || !Starters.Contains(x.Text)) continue;
                var prev = t[j - 1];
                string u = x.Up;
                if (u == "SELECT")
                {
                    if (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || prev.Is("AS")) continue;
                    if (insertOpen) { insertOpen = false; continue; }
                    if (createView) continue;
                    break;
                }
                if (u == "SET" && updateOpen) { updateOpen = false; continue; }
                if (u == "SET" && prev.Is("DEFAULT")) continue;
                if ((u == "UPDATE" || u == "DELETE") && prev.Is("ON")) continue;
                break;
            }
            return j;
        }

        static Stmt ParseStatement(List<Tok> t, ref int i)
        {
            var first = t[i];
            string u = first.Up;
            if (u == "IF") return ParseIf(t, ref i);
            if (u == "BEGIN" && i + 1 < t.Count && !(t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION")))
            {
                // BEGIN ... END block: its statements run as one list
                i++;
                var block = new Stmt { Kind = StmtKind.If, Then = new List<Stmt>(), Else = new List<Stmt>() };
                while (i < t.Count && !t[i].Is("END")) { if (t[i].Kind == TokKind.Semi) { i++; continue; } block.Then.Add(ParseStatement(t, ref i)); }
                i++;
                return block;
            }
            int end = StatementEnd(t, i);
            var s = t.GetRange(i, end - i);
            i = end;
            return TranslateSimple(s);
        }

        static Stmt ParseIf(List<Tok> t, ref int i)
        {
            i++;
            var st = new Stmt { Kind = StmtKind.If };
            if (t[i].Is("NOT")) { st.Negate = true; i++; }
            // Only IF [NOT] EXISTS (query) is accepted, and any other condition raises error 102
            // here. SQL Server accepts any boolean expression after IF.
            if (!t[i].Is("EXISTS") || t[i + 1].Kind != TokKind.LP) throw new SqlError(102, "Incorrect syntax near 'IF'.");
            int close = Match(t, i + 1);
            var cond = Translate1(t.GetRange(i + 2, close - i - 2));
            st.Sql = "SELECT EXISTS (" + cond.Sql + ")";
            i = close + 1;
            st.Then = new List<Stmt> { ParseStatement(t, ref i) };
            while (i < t.Count && t[i].Kind == TokKind.Semi) i++;
            if (i < t.Count && t[i].Is("ELSE")) { i++; st.Else = new List<Stmt> { ParseStatement(t, ref i) }; }
            else st.Else = new List<Stmt>();
            if (st.Then[0].Kind == StmtKind.If && st.Then[0].Sql == null) st.Then = st.Then[0].Then;
            if (st.Else.Count == 1 && st.Else[0].Kind == StmtKind.If && st.Else[0].Sql == null) st.Else = st.Else[0].Then;
            return st;
        }

        static Stmt Translate1(List<Tok> s)
        {
            return TranslateSimple(s);
        }

        static Stmt TranslateSimple(List<Tok> s)
        {
            string v = s[0].Up;
            var st = new Stmt { Kind = StmtKind.Sql, Verb = v };
            bool Word(int k, string w) => k < s.Count && s[k].Is(w);
            switch (v)
            {
                case "BEGIN": st.Kind = StmtKind.Begin; return st;
                case "COMMIT": st.Kind = StmtKind.Commit; return st;
                case "ROLLBACK": st.Kind = StmtKind.Rollback; return st;
                // SET, PRINT and DECLARE have no effect here: no session option changes, no
                // message is sent and no variable is created. In SQL Server each of these acts.
                case "SET": case "PRINT": case "DECLARE": st.Kind = StmtKind.Noop; return st;
                case "USE": st.Kind = StmtKind.Use; st.Args.Add(s[1]); return st;
                case "BACKUP":   // BACKUP DATABASE x TO DISK = y [WITH ...]
                    st.Kind = StmtKind.Backup; st.Args.Add(s[2]); st.Args.Add(s[s.FindIndex(x => x.IsOp("=")) + 1]); return st;
                case "RESTORE":  // RESTORE DATABASE x FROM DISK = y [WITH ...]
                    st.Kind = StmtKind.Restore; st.Args.Add(s[2]); st.Args.Add(s[s.FindIndex(x => x.IsOp("=")) + 1]); return st;
                case "DBCC":     // DBCC SHRINKDATABASE (x [, n [, option]])
                    // Only SHRINKDATABASE is accepted, and every other DBCC command raises error
                    // 2526 here, while SQL Server runs many DBCC commands.
                    if (!Word(1, "SHRINKDATABASE")) throw new SqlError(2526, "Incorrect DBCC statement.");
                    st.Kind = StmtKind.Shrink; st.Args.Add(s[3]); return st;
                case "CREATE":
                    if (Word(1, "DATABASE")) { st.Kind = StmtKind.CreateDatabase; st.Args.Add(s[2]); return st; }
                    if (Word(1, "TABLE")) { st.Sql = CreateTable(s, st.After); return st; }
                    break;
                case "DROP":
                    if (Word(1, "DATABASE")) { st.Kind = StmtKind.DropDatabase; st.Args.Add(s[2]); return st; }
                    break;
                case "TRUNCATE": // TRUNCATE TABLE x
                    st.Verb = "DELETE"; s = new List<Tok> { new Tok(TokKind.Word, "DELETE"), new Tok(TokKind.Word, "FROM") }.Concat(s.Skip(2)).ToList(); break;
                case "INSERT":
                    if (!Word(1, "INTO")) s.Insert(1, new Tok(TokKind.Word, "INTO"));
                    break;
                case "DELETE":
                    if (!Word(1, "FROM")) s.Insert(1, new Tok(TokKind.Word, "FROM"));
                    break;
                case "UPDATE":
                    st.Sql = Update(s); return st;
            }
            if (v == "SELECT")
            {
                try { st.Hints = Hints(s); st.Tables = Tables(s); } catch (Exception) { st.Hints = null; }
                int into = IndexTop(s, "INTO");
                if (into > 0 && into < IndexTop(s, "FROM"))
                {
                    // SELECT ... INTO t FROM ... makes the table t
                    var table = s[into + 1];
                    s = new List<Tok> { new Tok(TokKind.Word, "CREATE"), new Tok(TokKind.Word, "TABLE"), table, new Tok(TokKind.Word, "AS") }
                        .Concat(s.Take(into)).Concat(s.Skip(into + 2)).ToList();
                    st.Verb = "CREATE"; st.Hints = null;
                }
            }
            st.UsesSysDatabases = s.Any(x => x.Is("sysdatabases"));
            st.Sql = Join(Rewrite(s));
            return st;
        }

        #endregion

        #region Expressions

        class Item
        {
            public List<Tok> Toks = new List<Tok>();
            public bool Operand;
            public Tok Single => Toks.Count == 1 ? Toks[0] : null;
        }

        /// <summary>Rewrites one statement or expression: functions, TOP, + between strings, names.</summary>
        public static List<Tok> Rewrite(List<Tok> t)
        {
            var items = new List<Item>();
            int i = 0;
            while (i < t.Count)
            {
                var x = t[i];
                var it = new Item();
                if ((x.Kind == TokKind.Word || x.Kind == TokKind.Quoted) && i + 1 < t.Count && t[i + 1].Kind == TokKind.Dot)
                {
                    // dotted name: drop dbo / master.. / master.dbo. prefixes
                    var parts = new List<Tok> { x }; int j = i + 1;
                    while (j + 1 < t.Count && t[j].Kind == TokKind.Dot)
                    {
                        if (t[j + 1].Kind == TokKind.Dot) { parts.Add(null); j++; continue; }
                        parts.Add(t[j + 1]); j += 2;
                    }
                    parts = parts.Where(p => p != null && !(p.Kind == TokKind.Word && (p.Is("dbo") || p.Is("master")))).ToList();
                    for (int k = 0; k < parts.Count; k++) { if (k > 0) it.Toks.Add(new Tok(TokKind.Dot, ".")); it.Toks.Add(parts[k]); }
                    it.Operand = true; i = j;
                    items.Add(it); continue;
                }
                if (x.Kind == TokKind.Word && i + 1 < t.Count && t[i + 1].Kind == TokKind.LP && (!Keywords.Contains(x.Text) || x.Is("LEFT") || x.Is("RIGHT")))
                {
                    int close = Match(t, i + 1);
                    it.Toks.Add(Function(x, t.GetRange(i + 2, close - i - 2)));
                    it.Operand = true; i = close + 1; items.Add(it); continue;
                }
                if (x.Kind == TokKind.LP)
                {
                    int close = Match(t, i);
                    it.Toks.Add(x); it.Toks.AddRange(Rewrite(t.GetRange(i + 1, close - i - 1))); it.Toks.Add(t[close]);
                    it.Operand = true; i = close + 1; items.Add(it); continue;
                }
                if (x.Is("CASE"))
                {
                    int d = 0, j = i + 1, pd = 0;
                    for (; j < t.Count; j++)
                    {
                        if (t[j].Kind == TokKind.LP) pd++; else if (t[j].Kind == TokKind.RP) pd--;
                        else if (pd == 0 && t[j].Is("CASE")) d++;
                        else if (pd == 0 && t[j].Is("END")) { if (d == 0) break; d--; }
                    }
                    it.Toks.Add(x); it.Toks.AddRange(Rewrite(t.GetRange(i + 1, j - i - 1))); it.Toks.Add(new Tok(TokKind.Word, "END"));
                    it.Operand = true; i = j + 1; items.Add(it); continue;
                }
                if (x.Kind == TokKind.Sys)
                {
                    // @@TRANCOUNT is always 0 here, even inside BEGIN TRAN, unlike SQL Server,
                    // which counts open transactions. Every @@ name not listed gives NULL.
                    // @@ROWCOUNT maps to SQLite changes(), which counts only rows changed by
                    // INSERT, UPDATE or DELETE, so after a SELECT it does not give the rows
                    // returned as SQL Server does.
                    if (x.Up == "@@IDENTITY") it.Toks.Add(Raw("last_insert_rowid()"));
                    else if (x.Up == "@@ROWCOUNT") it.Toks.Add(Raw("changes()"));
                    else if (x.Up == "@@TRANCOUNT") it.Toks.Add(Raw("0"));
                    else it.Toks.Add(Raw("NULL"));
                    it.Operand = true; i++; items.Add(it); continue;
                }
                it.Toks.Add(x);
                it.Operand = x.Kind == TokKind.Quoted || x.Kind == TokKind.Str || x.Kind == TokKind.Num || x.Kind == TokKind.Param
                    || (x.Kind == TokKind.Word && (!Keywords.Contains(x.Text) || x.Is("NULL")));
                i++; items.Add(it);
            }
            Top(items);
            Aliases(items);
            return Plus(items);
        }

        static readonly string[] SelectEnds = { "FROM", "WHERE", "INTO", "UNION", "ORDER", "GROUP", "HAVING", "EXCEPT", "INTERSECT" };

        /// <summary>Select-list items written name = expression become expression AS name.</summary>
        static void Aliases(List<Item> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Single == null || !items[i].Single.Is("SELECT")) continue;
                int start = i + 1;
                while (start < items.Count)
                {
                    int end = start;
                    while (end < items.Count && !(items[end].Single != null && (items[end].Single.Kind == TokKind.Comma || SelectEnds.Any(w => items[end].Single.Is(w))))) end++;
                    if (end - start >= 3 && items[start].Single != null && (items[start].Single.Kind == TokKind.Word || items[start].Single.Kind == TokKind.Quoted) && items[start + 1].Single != null && items[start + 1].Single.IsOp("="))
                    {
                        var name = items[start]; items.RemoveRange(start, 2);
                        var asItem = new Item(); asItem.Toks.Add(new Tok(TokKind.Word, "AS"));
                        items.Insert(end - 2, asItem); items.Insert(end - 1, name);
                    }
                    if (end >= items.Count || items[end].Single.Kind != TokKind.Comma) break;
                    start = end + 1;
                }
            }
        }

        /// <summary>SELECT [DISTINCT] TOP n ... becomes SELECT [DISTINCT] ... LIMIT n.</summary>
        static void Top(List<Item> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var s = items[i].Single;
                if (s == null || !s.Is("TOP")) continue;
                if (i + 1 >= items.Count) break;
                var n = items[i + 1].Toks;
                int remove = 2;
                if (i + 2 < items.Count && items[i + 2].Single != null && items[i + 2].Single.Is("PERCENT"))
                {
                    // Any TOP n PERCENT drops the limit, so TOP 10 PERCENT returns every row here.
                    // SQL Server returns only the first 10 percent of the rows.
                    remove = 3; items.RemoveRange(i, remove); i--; continue;   // TOP 100 PERCENT: all rows
                }
                items.RemoveRange(i, remove);
                var lim = new Item(); lim.Toks.Add(new Tok(TokKind.Word, "LIMIT")); lim.Toks.AddRange(n);
                items.Add(lim);
                i--;
            }
        }

        static bool IsArith(Item it) => it.Single != null && it.Single.Kind == TokKind.Op && "+-*/%".Contains(it.Single.Text) && it.Single.Text.Length == 1;

        /// <summary>Runs of arithmetic that hold a '+' fold into tsql_add, which joins strings and adds numbers.</summary>
        static List<Tok> Plus(List<Item> items)
        {
            var outp = new List<Tok>();
            int i = 0;
            while (i < items.Count)
            {
                // a run: [-] operand (op [-] operand)*
                int st = i, j = i;
                bool ok = false;
                if (j < items.Count && items[j].Single != null && items[j].Single.IsOp("-") && j + 1 < items.Count && items[j + 1].Operand) j++;
                if (j < items.Count && items[j].Operand)
                {
                    ok = true; j++;
                    while (j + 1 < items.Count && IsArith(items[j]))
                    {
                        int k = j + 1;
                        if (items[k].Single != null && items[k].Single.IsOp("-") && k + 1 < items.Count && items[k + 1].Operand) k++;
                        if (!items[k].Operand) break;
                        j = k + 1;
                    }
                }
                if (!ok) { outp.AddRange(items[i].Toks); i++; continue; }
                var run = items.GetRange(st, j - st);
                if (!run.Any(r => r.Single != null && r.Single.IsOp("+")) || (st > 0 && items[st - 1].Single != null && items[st - 1].Single.IsOp("||")))
                {
                    foreach (var r in run) outp.AddRange(r.Toks);
                }
                else
                {
                    // split at + and binary - ; fold left
                    string acc = null; var term = new List<Tok>(); string pending = null;
                    for (int k = 0; k < run.Count; k++)
                    {
                        var r = run[k];
                        bool binary = k > 0 && run[k - 1].Operand && r.Single != null && (r.Single.IsOp("+") || r.Single.IsOp("-"));
                        if (binary)
                        {
                            acc = Fold(acc, pending, Join(term)); pending = r.Single.Text; term = new List<Tok>();
                        }
                        else term.AddRange(r.Toks);
                    }
                    acc = Fold(acc, pending, Join(term));
                    outp.Add(Raw(acc));
                }
                i = j;
            }
            return outp;
        }

        static string Fold(string acc, string op, string term)
        {
            if (acc == null) return term;
            return op == "+" ? "tsql_add(" + acc + ", " + term + ")" : "(" + acc + " - " + term + ")";
        }

        static string TypeName(List<Tok> t) => Join(t).Replace(" ", "").ToLowerInvariant();

        static Tok Function(Tok name, List<Tok> inner)
        {
            string u = name.Up;
            var args = inner.Count == 0 ? new List<List<Tok>>() : SplitTop(inner, x => x.Kind == TokKind.Comma);
            string Arg(int k) => Join(Rewrite(args[k]));
            switch (u)
            {
                case "GETDATE": case "CURRENT_TIMESTAMP": case "GETUTCDATE": case "SYSDATETIME":
                    // The result always has millisecond precision through SQLite's %f, so
                    // SYSDATETIME here has fewer fractional digits than the datetime2(7) that SQL
                    // Server returns.
                    return Raw("strftime('%Y-%m-%d %H:%M:%f','now'" + (u == "GETUTCDATE" ? "" : ",'localtime'") + ")");
                case "SCOPE_IDENTITY": case "IDENT_CURRENT":
                    // IDENT_CURRENT ignores its table argument and gives this connection's last
                    // inserted rowid. SQL Server gives the last identity value of the named table,
                    // from any session.
                    return Raw("last_insert_rowid()");
                case "CAST":
                {
                    var parts = SplitTop(inner, x => x.Is("AS"));
                    var ty = parts[parts.Count - 1];
                    var expr = inner.GetRange(0, inner.Count - ty.Count - 1);
                    return Raw("tsql_cast(" + Join(Rewrite(expr)) + ", '" + TypeName(ty) + "')");
                }
                case "CONVERT":
                    return Raw("tsql_convert('" + TypeName(args[0]) + "', " + Arg(1) + ", " + (args.Count > 2 ? Arg(2) : "NULL") + ")");
                case "DATEDIFF":
                    return Raw("tsql_datediff('" + Join(args[0]).ToLowerInvariant() + "', " + Arg(1) + ", " + Arg(2) + ")");
                case "DATEADD":
                    return Raw("tsql_dateadd('" + Join(args[0]).ToLowerInvariant() + "', " + Arg(1) + ", " + Arg(2) + ")");
                case "DATEPART":
                    return Raw("tsql_datepart('" + Join(args[0]).ToLowerInvariant() + "', " + Arg(1) + ")");
                case "DATENAME":
                    return Raw("tsql_datename('" + Join(args[0]).ToLowerInvariant() + "', " + Arg(1) + ")");
                case "YEAR": case "MONTH": case "DAY":
                    return Raw("tsql_datepart('" + u.ToLowerInvariant() + "', " + Arg(0) + ")");
            }
            string fn = Renamed.TryGetValue(u, out var r) ? r : (name.Text);
            return Raw(fn + "(" + string.Join(", ", Enumerable.Range(0, args.Count).Select(Arg)) + ")");
        }

        #endregion

        #region Select list types

        /// <summary>The select-list items of one SELECT, each split into its expression and whether it was aliased.</summary>
        static List<(List<Tok> Expr, bool Aliased)> Items(List<Tok> s)
        {
            int i = 1;
            if (i < s.Count && (s[i].Is("DISTINCT") || s[i].Is("ALL"))) i++;
            if (i < s.Count && s[i].Is("TOP")) { i += 2; if (i < s.Count && s[i].Is("PERCENT")) i++; }
            int d = 0, end = i;
            for (; end < s.Count; end++)
            {
                if (s[end].Kind == TokKind.LP) d++; else if (s[end].Kind == TokKind.RP) d--;
                else if (d == 0 && (s[end].Is("FROM") || s[end].Is("UNION") || s[end].Is("INTO") || s[end].Is("WHERE") || s[end].Is("ORDER") || s[end].Is("GROUP"))) break;
            }
            var items = new List<(List<Tok>, bool)>();
            foreach (var item in SplitTop(s.GetRange(i, end - i), x => x.Kind == TokKind.Comma))
            {
                if (item.Count == 0 || item.Last().IsOp("*")) return null;
                var expr = item; bool aliased = false;
                int n = item.Count;
                if (n >= 3 && item[n - 2].Is("AS")) { expr = item.GetRange(0, n - 2); aliased = true; }
                else if (n >= 3 && (item[1].IsOp("=")) && (item[0].Kind == TokKind.Word || item[0].Kind == TokKind.Quoted)) { expr = item.GetRange(2, n - 2); aliased = true; }
                else if (n >= 2 && (item[n - 1].Kind == TokKind.Word || item[n - 1].Kind == TokKind.Quoted || item[n - 1].Kind == TokKind.Str) && (item[n - 2].Kind == TokKind.RP || item[n - 2].Kind == TokKind.Word || item[n - 2].Kind == TokKind.Quoted || item[n - 2].Kind == TokKind.Num || item[n - 2].Kind == TokKind.Str || item[n - 2].Kind == TokKind.Sys) && !item[n - 1].Is("END"))
                { expr = item.GetRange(0, n - 1); aliased = true; }
                items.Add((expr, aliased));
            }
            return items;
        }

        static readonly HashSet<string> TypeKeeping = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "SUM", "MIN", "MAX", "AVG", "ISNULL", "COALESCE", "ABS", "ROUND" };

        /// <summary>
        /// The columns whose types give the type of an expression made only of columns, numbers, + and -,
        /// brackets and SUM/MIN/MAX/AVG/ISNULL/COALESCE/ABS/ROUND (as SQL Server types SUM(money) money,
        /// MAX(datetime) datetime, ISNULL(decimal, 0) decimal); null for any other expression.
        /// </summary>
        static List<string[]> TypeColumns(List<Tok> e, out bool wrapped)
        {
            var cols = new List<string[]>(); wrapped = false;
            for (int k = 0; k < e.Count; k++)
            {
                var x = e[k];
                if (x.Kind == TokKind.Word && k + 1 < e.Count && e[k + 1].Kind == TokKind.LP)
                {
                    if (!TypeKeeping.Contains(x.Text)) return null;
                    wrapped = true; continue;
                }
                if ((x.Kind == TokKind.Word && !x.Is("NULL")) || x.Kind == TokKind.Quoted)
                {
                    if (Keywords.Contains(x.Text)) return null;
                    if (k + 2 < e.Count && e[k + 1].Kind == TokKind.Dot) { cols.Add(new[] { x.Text, e[k + 2].Text }); k += 2; continue; }
                    cols.Add(new[] { null, x.Text }); continue;
                }
                if (x.Is("NULL") || x.Kind == TokKind.Num || x.Kind == TokKind.LP || x.Kind == TokKind.RP || x.Kind == TokKind.Comma || x.IsOp("+") || x.IsOp("-")) continue;
                return null;
            }
            return cols.Count > 0 ? cols : null;
        }

        /// <summary>SQL Server types and names of the select-list items that are not plain columns.</summary>
        static List<ColHint> Hints(List<Tok> s)
        {
            var items = Items(s);
            if (items == null) return null;
            var hints = new List<ColHint>();
            foreach (var (expr, aliased) in items)
            {
                bool plain = expr.All(x => x.Kind == TokKind.Word || x.Kind == TokKind.Quoted || x.Kind == TokKind.Dot) && !expr.Any(x => x.Is("NULL"));
                var h = new ColHint();
                if (!plain && !aliased) h.Name = "";
                var f = expr[0];
                if (f.Kind == TokKind.Sys && f.Up == "@@IDENTITY" || f.Is("SCOPE_IDENTITY") || f.Is("IDENT_CURRENT")) h.Type = "numeric(38,0)";
                else if (expr.Count > 1 && expr[1].Kind == TokKind.LP && Match(expr, 1) == expr.Count - 1)
                {
                    switch (f.Up)
                    {
                        case "CAST": h.Type = TypeName(expr.GetRange(expr.FindLastIndex(x => x.Is("AS")) + 1, expr.Count - 2 - expr.FindLastIndex(x => x.Is("AS")))); break;
                        case "CONVERT": h.Type = TypeName(SplitTop(expr.GetRange(2, expr.Count - 3), x => x.Kind == TokKind.Comma)[0]); break;
                        case "COUNT": case "DATEDIFF": case "DATEPART": case "YEAR": case "MONTH": case "DAY": case "LEN": case "CHARINDEX": case "ISNUMERIC": h.Type = "int"; break;
                        case "GETDATE": case "DATEADD": h.Type = "datetime"; break;
                    }
                }
                else if (expr.Count == 1 && f.Kind == TokKind.Param) h.Param = f.Text.ToLowerInvariant();
                else if (expr.Count == 1 && f.Kind == TokKind.Str) h.Type = "varchar(" + Math.Max(1, f.Text.Length) + ")";
                if (h.Type == null && h.Param == null) h.Cols = TypeColumns(expr, out h.Wrapped);
                hints.Add(h);
            }
            // the later arms of a UNION: their columns type the items that the first arm leaves open (0 AS Credit ... UNION ... SUM(Amount))
            var arms = SplitTop(s, x => x.Is("UNION"));
            foreach (var arm in arms.Skip(1))
            {
                var a = arm.SkipWhile(x => x.Is("ALL")).ToList();
                var more = a.Count > 0 && a[0].Is("SELECT") ? Items(a) : null;
                if (more == null || more.Count != hints.Count) continue;
                for (int k = 0; k < hints.Count; k++)
                {
                    if (hints[k].Type != null || hints[k].Param != null) continue;
                    var cols = TypeColumns(more[k].Expr, out bool w);
                    if (cols == null) continue;
                    hints[k].Cols = (hints[k].Cols ?? new List<string[]>()).Concat(cols).ToList();
                    hints[k].Wrapped = true;
                }
            }
            return hints;
        }

        /// <summary>The tables of a statement's FROM and JOIN clauses, under their aliases and their own names.</summary>
        static Dictionary<string, string> Tables(List<Tok> s)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int k = 0; k < s.Count; k++)
            {
                if (!(s[k].Is("FROM") || s[k].Is("JOIN"))) continue;
                int j = k + 1;
                while (j < s.Count && (s[j].Kind == TokKind.Word || s[j].Kind == TokKind.Quoted) && !Keywords.Contains(s[j].Text))
                {
                    string table = s[j].Text; j++;
                    while (j + 1 < s.Count && s[j].Kind == TokKind.Dot) { table = s[j + 1].Text; j += 2; }
                    if (j < s.Count && s[j].Kind == TokKind.LP) break;
                    map[table] = table;
                    if (j < s.Count && s[j].Is("AS")) j++;
                    if (j < s.Count && (s[j].Kind == TokKind.Word || s[j].Kind == TokKind.Quoted) && !Keywords.Contains(s[j].Text)) { map[s[j].Text] = table; j++; }
                    if (s[k].Is("JOIN") || j >= s.Count || s[j].Kind != TokKind.Comma) break;
                    j++;
                }
            }
            return map;
        }

        #endregion

        #region UPDATE ... FROM

        /// <summary>
        /// UPDATE t SET c = e, ... FROM sources WHERE w becomes a correlated update:
        /// UPDATE table SET (c, ...) = (SELECT e, ... FROM sources WHERE w AND a.rowid = table.rowid) WHERE EXISTS (...).
        /// </summary>
        static string Update(List<Tok> s)
        {
            int setAt = s.FindIndex(x => x.Is("SET"));
            var target = s.GetRange(1, setAt - 1).Where(x => !(x.Is("dbo") || x.Kind == TokKind.Dot)).ToList();
            var rest = s.GetRange(setAt + 1, s.Count - setAt - 1);
            int fromAt = -1, whereAt = -1, d = 0;
            for (int k = 0; k < rest.Count; k++)
            {
                if (rest[k].Kind == TokKind.LP) d++; else if (rest[k].Kind == TokKind.RP) d--;
                else if (d == 0 && rest[k].Is("FROM") && fromAt < 0) fromAt = k;
                else if (d == 0 && rest[k].Is("WHERE") && whereAt < 0) whereAt = k;
            }
            string tname = target[0].Text;
            if (fromAt < 0)
            {
                var assigns0 = SplitTop(whereAt < 0 ? rest : rest.GetRange(0, whereAt), x => x.Kind == TokKind.Comma);
                var sets = assigns0.Select(a => { int eq = a.FindIndex(x => x.IsOp("=")); return new Tok(TokKind.Quoted, a[eq - 1].Text) + " = " + Join(Rewrite(a.GetRange(eq + 1, a.Count - eq - 1))); });
                return "UPDATE " + new Tok(TokKind.Quoted, tname) + " SET " + string.Join(", ", sets) + (whereAt < 0 ? "" : " " + Join(Rewrite(rest.GetRange(whereAt, rest.Count - whereAt))));
            }
            var assigns = SplitTop(rest.GetRange(0, fromAt), x => x.Kind == TokKind.Comma);
            var from = rest.GetRange(fromAt + 1, (whereAt < 0 ? rest.Count : whereAt) - fromAt - 1);
            var where = whereAt < 0 ? new List<Tok>() : rest.GetRange(whereAt + 1, rest.Count - whereAt - 1);
            // find the target among the sources: by alias or by table name
            string table = tname, corr = null;
            for (int k = 0; k < from.Count; k++)
            {
                if (from[k].Kind != TokKind.Word && from[k].Kind != TokKind.Quoted) continue;
                if (k > 0 && from[k - 1].Kind == TokKind.Dot) continue;
                bool tableSpot = k == 0 || from[k - 1].Kind == TokKind.Comma || from[k - 1].Is("JOIN");
                if (!tableSpot) continue;
                int a = k + 1; if (a < from.Count && from[a].Is("AS")) a++;
                Tok alias = a < from.Count && (from[a].Kind == TokKind.Word || from[a].Kind == TokKind.Quoted) && !Keywords.Contains(from[a].Text) ? from[a] : null;
                if (alias != null && string.Equals(alias.Text, tname, StringComparison.OrdinalIgnoreCase)) { table = from[k].Text; corr = alias.Text; break; }
                if (string.Equals(from[k].Text, tname, StringComparison.OrdinalIgnoreCase))
                {
                    if (alias != null) corr = alias.Text;
                    else { from.Insert(k + 1, new Tok(TokKind.Word, "AS")); from.Insert(k + 2, new Tok(TokKind.Word, "__t")); corr = "__t"; }
                    break;
                }
            }
            var cols = new List<string>(); var exprs = new List<string>();
            foreach (var a in assigns)
            {
                int eq = a.FindIndex(x => x.IsOp("="));
                cols.Add(new Tok(TokKind.Quoted, a[eq - 1].Text).ToString());
                exprs.Add(Join(Rewrite(a.GetRange(eq + 1, a.Count - eq - 1))));
            }
            string qt = new Tok(TokKind.Quoted, table).ToString();
            var cond = new List<string>();
            if (where.Count > 0) cond.Add("(" + Join(Rewrite(where)) + ")");
            if (corr != null) cond.Add(new Tok(TokKind.Quoted, corr) + ".rowid = " + qt + ".rowid");
            string tail = " FROM " + Join(Rewrite(from)) + (cond.Count > 0 ? " WHERE " + string.Join(" AND ", cond) : "");
            return "UPDATE " + qt + " SET (" + string.Join(", ", cols) + ") = (SELECT " + string.Join(", ", exprs) + tail + " LIMIT 1) WHERE EXISTS (SELECT 1" + tail + ")";
        }

        #endregion

        #region CREATE TABLE

        static readonly string[] Decimals = { "decimal", "numeric", "money", "smallmoney" };
        static readonly string[] TextTypes = { "varchar", "nvarchar", "char", "nchar", "text", "ntext", "sysname" };

        /// <summary>CREATE TABLE with SQL Server types kept as declared types, IDENTITY as AUTOINCREMENT, text columns NOCASE.</summary>
        static string CreateTable(List<Tok> s, List<string> after)
        {
            int lp = s.FindIndex(x => x.Kind == TokKind.LP);
            var name = s.GetRange(2, lp - 2).Where(x => x.Kind == TokKind.Word || x.Kind == TokKind.Quoted).Last();
            int rp = Match(s, lp);
            var defs = SplitTop(s.GetRange(lp + 1, rp - lp - 1), x => x.Kind == TokKind.Comma);
            var lines = new List<string>();
            string identity = null;
            var tableLevel = new List<List<Tok>>();
            var dates = new List<string>();
            foreach (var def in defs)
            {
                if (def.Count == 0) continue;
                if (def[0].Is("CONSTRAINT") || def[0].Is("PRIMARY") || def[0].Is("UNIQUE") || def[0].Is("FOREIGN") || def[0].Is("CHECK")) { tableLevel.Add(def); continue; }
                string col = new Tok(TokKind.Quoted, def[0].Text).ToString();
                string type = def[1].Text.ToLowerInvariant();
                int k = 2;
                if (k < def.Count && def[k].Kind == TokKind.LP)
                {
                    int c = Match(def, k);
                    string args = Join(def.GetRange(k + 1, c - k - 1)).Replace(" ", "").ToLowerInvariant();
                    type += "(" + (args == "max" ? "-1" : args) + ")";
                    k = c + 1;
                }
                var sb = new StringBuilder(col + " ");
                bool ident = false, notNull = false, pk = false; string dflt = null;
                // Only IDENTITY, NOT NULL, PRIMARY KEY, DEFAULT, CONSTRAINT and COLLATE are acted
                // on. Column-level UNIQUE, CHECK and REFERENCES are skipped, so they are not
                // enforced here as they are in SQL Server.
                for (; k < def.Count; k++)
                {
                    var x = def[k];
                    // The seed and increment of IDENTITY(seed, increment) are skipped. The
                    // AUTOINCREMENT column here always starts at 1 and steps by 1, while SQL
                    // Server starts at the seed and steps by the increment.
                    if (x.Is("IDENTITY")) { ident = true; if (k + 1 < def.Count && def[k + 1].Kind == TokKind.LP) k = Match(def, k + 1); }
                    else if (x.Is("NOT") && k + 1 < def.Count && def[k + 1].Is("NULL")) { notNull = true; k++; }
                    else if (x.Is("PRIMARY")) { pk = true; k++; }
                    else if (x.Is("DEFAULT"))
                    {
                        if (def[k + 1].Kind == TokKind.LP) { int c = Match(def, k + 1); dflt = Join(Rewrite(def.GetRange(k + 1, c - k))); k = c; }
                        else { dflt = "(" + Join(Rewrite(def.GetRange(k + 1, 1))) + ")"; k++; }
                    }
                    else if (x.Is("CONSTRAINT")) k++;
                    else if (x.Is("COLLATE")) k++;
                }
                if (type.Contains("datetime")) dates.Add(col);
                if (ident) { identity = def[0].Text; sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT"); }
                else
                {
                    // decimal and money keep REAL affinity (declared as "real decimal(18,2)"), so that 5.00 / 2 is 2.5 as in SQL Server
                    sb.Append(Decimals.Contains(def[1].Text.ToLowerInvariant()) ? "real " + type : type);
                    if (TextTypes.Contains(def[1].Text.ToLowerInvariant())) sb.Append(" COLLATE NOCASE");
                    if (notNull) sb.Append(" NOT NULL");
                    if (dflt != null) sb.Append(" DEFAULT " + dflt);
                    if (pk) sb.Append(" PRIMARY KEY");
                }
                lines.Add(sb.ToString());
            }
            foreach (var def in tableLevel)
            {
                int p = def.FindIndex(x => x.Is("PRIMARY") || x.Is("UNIQUE"));
                // Table-level CHECK and FOREIGN KEY constraints are dropped here and never
                // enforced, unlike in SQL Server.
                if (p < 0) continue;
                int open = def.FindIndex(p, x => x.Kind == TokKind.LP);
                var keyCols = SplitTop(def.GetRange(open + 1, Match(def, open) - open - 1), x => x.Kind == TokKind.Comma).Select(c => c[0].Text).ToList();
                if (identity != null && keyCols.Count == 1 && string.Equals(keyCols[0], identity, StringComparison.OrdinalIgnoreCase)) continue;
                string kind = def[p].Is("PRIMARY") && identity == null ? "PRIMARY KEY" : "UNIQUE";
                lines.Add(kind + " (" + string.Join(", ", keyCols.Select(c => new Tok(TokKind.Quoted, c).ToString())) + ")");
            }
            // datetime values are kept as 'yyyy-MM-dd HH:mm:ss.fff' text, whatever form a literal gave them
            string qn = new Tok(TokKind.Quoted, name.Text).ToString();
            if (dates.Count > 0)
            {
                string set = string.Join(", ", dates.Select(d => d + " = tsql_dt(" + d + ")"));
                string where = " WHERE rowid = NEW.rowid AND (" + string.Join(" OR ", dates.Select(d => d + " IS NOT tsql_dt(" + d + ")")) + "); END";
                after.Add("CREATE TRIGGER " + new Tok(TokKind.Quoted, "__dt_ins_" + name.Text) + " AFTER INSERT ON " + qn + " BEGIN UPDATE " + qn + " SET " + set + where);
                after.Add("CREATE TRIGGER " + new Tok(TokKind.Quoted, "__dt_upd_" + name.Text) + " AFTER UPDATE OF " + string.Join(", ", dates) + " ON " + qn + " BEGIN UPDATE " + qn + " SET " + set + where);
            }
            return "CREATE TABLE " + qn + " (" + string.Join(", ", lines) + ")";
        }

        #endregion
    }
}
