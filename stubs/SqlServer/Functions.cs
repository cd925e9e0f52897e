// Stand-in for Microsoft SQL Server: the T-SQL built-in functions that SQLite lacks, and the column types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public enum SqlKind { Int, BigInt, SmallInt, TinyInt, Bit, Decimal, Money, SmallMoney, Float, Real, DateTime, SmallDateTime, NVarChar, VarChar, NChar, Char, NText, Text, Image, VarBinary, Binary, Guid }

    /// <summary>A SQL Server column type, read from a declared type such as nvarchar(50) or decimal(18,2).</summary>
    public class SqlType
    {
        public SqlKind Kind;
        public int Length;          // characters or bytes; -1 for max
        public byte Precision = 18, Scale;

        public static SqlType Parse(string decl)
        {
            if (string.IsNullOrEmpty(decl)) return null;
            if (decl.StartsWith("real ", StringComparison.OrdinalIgnoreCase)) decl = decl.Substring(5);   // a decimal column as CREATE TABLE declares it
            string d = decl.ToLowerInvariant().Replace(" ", "");
            int p = d.IndexOf('(');
            string name = p < 0 ? d : d.Substring(0, p);
            string[] args = p < 0 ? new string[0] : d.Substring(p + 1).TrimEnd(')').Split(',');
            int SizeArg(int k, int dflt) => k < args.Length ? (args[k] == "max" ? -1 : int.TryParse(args[k], out var v) ? v : dflt) : dflt;
            var t = new SqlType();
            switch (name)
            {
                case "int": case "integer": t.Kind = SqlKind.Int; break;
                case "bigint": t.Kind = SqlKind.BigInt; break;
                case "smallint": t.Kind = SqlKind.SmallInt; break;
                case "tinyint": t.Kind = SqlKind.TinyInt; break;
                case "bit": t.Kind = SqlKind.Bit; break;
                case "decimal": case "numeric": t.Kind = SqlKind.Decimal; t.Precision = (byte)SizeArg(0, 18); t.Scale = (byte)SizeArg(1, 0); break;
                case "money": t.Kind = SqlKind.Money; break;
                case "smallmoney": t.Kind = SqlKind.SmallMoney; break;
                case "float": case "double": t.Kind = SqlKind.Float; break;
                case "real": t.Kind = SqlKind.Real; break;
                // date and datetime2 share the datetime kind here, so a cast to date keeps its
                // time of day, unlike SQL Server, whose date type holds no time.
                case "datetime": case "datetime2": case "date": t.Kind = SqlKind.DateTime; break;
                case "smalldatetime": t.Kind = SqlKind.SmallDateTime; break;
                // A length left out becomes 30 here in a declaration as in CAST, and so does
                // varbinary's below; SQL Server uses 30 only in CAST and CONVERT and 1 in a
                // declaration.
                case "nvarchar": case "sysname": t.Kind = SqlKind.NVarChar; t.Length = SizeArg(0, 30); break;
                case "varchar": t.Kind = SqlKind.VarChar; t.Length = SizeArg(0, 30); break;
                case "nchar": t.Kind = SqlKind.NChar; t.Length = SizeArg(0, 1); break;
                case "char": t.Kind = SqlKind.Char; t.Length = SizeArg(0, 1); break;
                case "ntext": t.Kind = SqlKind.NText; break;
                case "text": t.Kind = SqlKind.Text; break;
                case "image": t.Kind = SqlKind.Image; break;
                case "varbinary": t.Kind = SqlKind.VarBinary; t.Length = SizeArg(0, 30); break;
                case "binary": t.Kind = SqlKind.Binary; t.Length = SizeArg(0, 1); break;
                case "uniqueidentifier": t.Kind = SqlKind.Guid; break;
                default: return null;
            }
            // A length over 8000, or over 4000 for nvarchar and nchar, becomes max here; SQL
            // Server rejects such a length with an error.
            if (t.Length < -1 || t.Length > 8000 || (t.Length > 4000 && (t.Kind == SqlKind.NVarChar || t.Kind == SqlKind.NChar))) t.Length = -1;
            if (t.Length == -1 && t.Kind == SqlKind.NChar) t.Kind = SqlKind.NVarChar;
            if (t.Length == -1 && t.Kind == SqlKind.Char) t.Kind = SqlKind.VarChar;
            if (t.Length == -1 && t.Kind == SqlKind.Binary) t.Kind = SqlKind.VarBinary;
            return t;
        }

        /// <summary>The SQL Server type of a parameter's value.</summary>
        public static string Of(object v) => v switch
        {
            int _ => "int", long _ => "bigint", short _ => "smallint", byte _ => "tinyint", bool _ => "bit", decimal _ => "decimal(38,10)",
            double _ => "float", float _ => "real", DateTime _ => "datetime", Guid _ => "uniqueidentifier", byte[] _ => "varbinary(max)", _ => null,
        };

        /// <summary>The type of an expression column, from the values it holds.</summary>
        public static SqlType Infer(IEnumerable<object> values)
        {
            bool anyReal = false, anyText = false, anyBlob = false, big = false, anyInt = false; int maxLen = 1;
            foreach (var v in values)
            {
                switch (v)
                {
                    case long l: anyInt = true; if (l > int.MaxValue || l < int.MinValue) big = true; break;
                    case double _: anyReal = true; break;
                    case string s: anyText = true; maxLen = Math.Max(maxLen, s.Length); break;
                    case byte[] _: anyBlob = true; break;
                }
            }
            if (anyBlob) return Parse("varbinary(max)");
            if (anyText || (!anyInt && !anyReal)) return Parse(maxLen > 4000 ? "nvarchar(max)" : "nvarchar(4000)");
            if (anyReal) return Parse("float");
            return Parse(big ? "bigint" : "int");
        }
    }

    public static class Functions
    {
        static readonly DateTime Base = new DateTime(1900, 1, 1);
        static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss",
            "yyyyMMdd", "yyyyMMdd HH:mm:ss", "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm", "d/M/yyyy", "d/M/yyyy H:mm:ss",
            "dd-MMM-yyyy", "dd/MMM/yyyy", "dd MMM yyyy", "d MMM yyyy", "dd-MMM-yyyy HH:mm:ss", "dd/MMM/yyyy HH:mm:ss", "MMM d yyyy", "MMM d yyyy h:mmtt",
            "MMM  d yyyy h:mmtt", "MMM dd yyyy h:mmtt",
        };

        public static string FormatDate(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        static bool Null(object v) => v == null || v is DBNull;

        public static DateTime? ToDate(object v)
        {
            switch (v)
            {
                case null: case DBNull _: return null;
                case long l: return Base.AddDays(l);
                case double d: return Base.AddDays(d);
                case string s:
                    s = s.Trim();
                    if (s.Length == 0) return Base;
                    if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var r)) return r;
                    if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out r)) return r;
                    return null;
            }
            return null;
        }

        static DateTime Date(object v) => ToDate(v) ?? throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");

        static bool IsNumber(object v) => v is long || v is double;

        static object Number(object v, string target)
        {
            if (IsNumber(v)) return v;
            var s = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
            if (s.Length == 0 && target == "int") return 0L;
            throw new SqlError(245, "Conversion failed when converting the varchar value '" + s + "' to data type " + target + ".");
        }

        public static string Text(object v)
        {
            switch (v)
            {
                case double d: return d.ToString("0.############", CultureInfo.InvariantCulture);
                case byte[] b: return System.Text.Encoding.UTF8.GetString(b);
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>'+' of T-SQL: joins when both sides are strings, else adds (a string side is turned into a number).</summary>
        public static object Add(object a, object b)
        {
            if (Null(a) || Null(b)) return null;
            if (a is string sa && b is string sb) return sa + sb;
            if (a is string da && IsNumber(b) && LooksLikeStoredDate(da)) return DateAdd("day", b, da);   // datetime + days
            var x = Number(a, "int"); var y = Number(b, "int");
            if (x is long lx && y is long ly) return lx + ly;
            return Convert.ToDouble(x) + Convert.ToDouble(y);
        }

        static string Style(DateTime d, long? style)
        {
            switch (style ?? 0)
            {
                case 101: return d.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                case 103: return d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                case 104: return d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
                case 105: return d.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
                case 106: return d.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
                case 107: return d.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture);
                case 108: return d.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                case 111: return d.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                case 112: return d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case 121: return FormatDate(d);
                default: return d.ToString("MMM ", CultureInfo.InvariantCulture) + d.Day.ToString().PadLeft(2) + d.ToString(" yyyy h:mmtt", CultureInfo.InvariantCulture);
            }
        }

        static bool LooksLikeStoredDate(string s) => s.Length == 23 && s[4] == '-' && s[7] == '-' && s[10] == ' ' && s[13] == ':' && ToDate(s) != null;

        /// <summary>CAST and CONVERT to a SQL Server type.</summary>
        public static object Cast(object v, string type, long? style)
        {
            if (Null(v)) return null;
            var t = SqlType.Parse(type) ?? throw new SqlError(243, "Type " + type + " is not a defined system type.");
            switch (t.Kind)
            {
                case SqlKind.Int: case SqlKind.BigInt: case SqlKind.SmallInt: case SqlKind.TinyInt: case SqlKind.Bit:
                    // The day count is floored, so the time of day drops; SQL Server rounds a
                    // datetime cast to int, so noon or later counts as the next day.
                    if (v is string ds && LooksLikeStoredDate(ds)) return (long)Math.Floor((Date(ds) - Base).TotalDays);
                    var n = Number(v, "int");
                    long r = n is double dd ? (long)Math.Truncate(dd) : (long)n;
                    return t.Kind == SqlKind.Bit ? (r != 0 ? 1L : 0L) : r;
                case SqlKind.Decimal: case SqlKind.Money: case SqlKind.SmallMoney: case SqlKind.Float: case SqlKind.Real:
                    if (v is string fs && LooksLikeStoredDate(fs)) return (Date(fs) - Base).TotalDays;
                    var m = Convert.ToDouble(Number(v, type), CultureInfo.InvariantCulture);
                    // Only the scale is applied and the value stays a double; the precision is
                    // never checked, where SQL Server raises an arithmetic overflow.
                    if (t.Kind == SqlKind.Decimal) m = Math.Round(m, t.Scale, MidpointRounding.AwayFromZero);
                    if (t.Kind == SqlKind.Money || t.Kind == SqlKind.SmallMoney) m = Math.Round(m, 4, MidpointRounding.AwayFromZero);
                    return m;
                case SqlKind.DateTime: case SqlKind.SmallDateTime:
                    if (v is string s1 && style == 103 && DateTime.TryParseExact(s1.Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var uk)) return FormatDate(uk);
                    if (v is string s2 && style == 101 && DateTime.TryParseExact(s2.Trim(), new[] { "MM/dd/yyyy", "M/d/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var us)) return FormatDate(us);
                    return FormatDate(Date(v));
                case SqlKind.Guid:
                    // Text that is no GUID makes Guid.Parse throw a FormatException here, not a
                    // SqlError as SQL Server's conversion error would be.
                    return Guid.Parse(Text(v)).ToString().ToUpperInvariant();
                case SqlKind.Image: case SqlKind.VarBinary: case SqlKind.Binary:
                    return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(Text(v));
                default:
                    string text = v is string st && LooksLikeStoredDate(st) ? Style(Date(st), style) : Text(v);
                    if (t.Length > 0 && text.Length > t.Length) text = text.Substring(0, t.Length);
                    return text;
            }
        }

        static string Part(string p)
        {
            switch (p)
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
            }
            throw new SqlError(155, "'" + p + "' is not a recognized datepart option.");
        }

        public static object DatePart(string part, object v)
        {
            if (Null(v)) return null;
            var d = Date(v);
            switch (Part(part))
            {
                case "year": return (long)d.Year;
                case "quarter": return (long)((d.Month - 1) / 3 + 1);
                case "month": return (long)d.Month;
                case "dayofyear": return (long)d.DayOfYear;
                case "day": return (long)d.Day;
                // Weeks always start on Sunday here; SQL Server follows SET DATEFIRST, whose US
                // English default gives these same numbers.
                case "week": return (long)((d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1);
                case "weekday": return (long)d.DayOfWeek + 1;
                case "hour": return (long)d.Hour;
                case "minute": return (long)d.Minute;
                case "second": return (long)d.Second;
                default: return (long)d.Millisecond;
            }
        }

        /// <summary>DATEDIFF counts the boundaries of the part crossed between the two dates.</summary>
        public static object DateDiff(string part, object a, object b)
        {
            if (Null(a) || Null(b)) return null;
            var x = Date(a); var y = Date(b);
            switch (Part(part))
            {
                case "year": return (long)(y.Year - x.Year);
                case "quarter": return (long)((y.Year * 4 + (y.Month - 1) / 3) - (x.Year * 4 + (x.Month - 1) / 3));
                case "month": return (long)((y.Year * 12 + y.Month) - (x.Year * 12 + x.Month));
                case "week": return (long)Math.Floor((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7);
                case "hour": return (long)((y.Date - x.Date).TotalHours + y.Hour - x.Hour);
                case "minute": return (long)((y.Date - x.Date).TotalMinutes + (y.Hour * 60 + y.Minute) - (x.Hour * 60 + x.Minute));
                // Seconds are the floored elapsed time, not boundaries crossed: from 00:00:00.900
                // to 00:00:01.100 this gives 0, where SQL Server gives 1.
                case "second": return (long)Math.Floor((y - x).TotalSeconds);
                case "millisecond": return (long)(y - x).TotalMilliseconds;
                default: return (long)(y.Date - x.Date).TotalDays;
            }
        }

        public static object DateAdd(string part, object n, object v)
        {
            if (Null(n) || Null(v)) return null;
            var d = Date(v); double k = Convert.ToDouble(Number(n, "int"));
            switch (Part(part))
            {
                case "year": d = d.AddYears((int)k); break;
                case "quarter": d = d.AddMonths(3 * (int)k); break;
                case "month": d = d.AddMonths((int)k); break;
                // A fractional count is added in full here (1.5 days adds 36 hours); SQL Server
                // truncates the number first and adds one day.
                case "week": d = d.AddDays(7 * k); break;
                case "hour": d = d.AddHours(k); break;
                case "minute": d = d.AddMinutes(k); break;
                case "second": d = d.AddSeconds(k); break;
                case "millisecond": d = d.AddMilliseconds(k); break;
                default: d = d.AddDays(k); break;
            }
            return FormatDate(d);
        }

        static bool IsNumeric(object v)
        {
            if (Null(v)) return false;
            if (IsNumber(v)) return true;
            var s = Text(v).Trim();
            return s.Length > 0 && double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, CultureInfo.InvariantCulture, out _);
        }

        public static void Register(SqliteConnection c)
        {
            c.CreateFunction<object, object, object>("tsql_add", Add, true);
            c.CreateFunction<object, string, object>("tsql_cast", (v, t) => Cast(v, t, null), true);
            c.CreateFunction<string, object, object, object>("tsql_convert", (t, v, s) => Cast(v, t, Null(s) ? null : Convert.ToInt64(s)), true);
            c.CreateFunction<string, object, object, object>("tsql_datediff", DateDiff, false);
            c.CreateFunction<string, object, object, object>("tsql_dateadd", DateAdd, false);
            c.CreateFunction<string, object, object>("tsql_datepart", DatePart, true);
            c.CreateFunction<string, object, object>("tsql_datename", (p, v) => Null(v) ? null : Part(p) == "month" ? Date(v).ToString("MMMM", CultureInfo.InvariantCulture) : Part(p) == "weekday" ? Date(v).DayOfWeek.ToString() : Text(DatePart(p, v)), true);
            c.CreateFunction<object, object>("tsql_len", v => Null(v) ? null : (long)Text(v).TrimEnd(' ').Length, true);
            c.CreateFunction<object, object, object, object>("tsql_substring", (v, s, l) => Null(v) || Null(s) || Null(l) ? null : Substring(Text(v), Convert.ToInt64(s), Convert.ToInt64(l)), true);
            c.CreateFunction<object, object, object>("tsql_left", (v, n) => Null(v) || Null(n) ? null : Substring(Text(v), 1, Convert.ToInt64(n)), true);
            c.CreateFunction<object, object, object>("tsql_right", (v, n) => { if (Null(v) || Null(n)) return null; var s = Text(v); int k = (int)Math.Min(s.Length, Math.Max(0, Convert.ToInt64(n))); return s.Substring(s.Length - k); }, true);
            c.CreateFunction<object, object, object>("tsql_charindex", (f, v) => Null(f) || Null(v) ? null : (long)(Text(v).IndexOf(Text(f), StringComparison.OrdinalIgnoreCase) + 1), true);
            c.CreateFunction<object, object, object, object>("tsql_charindex", (f, v, st) => Null(f) || Null(v) ? null : (long)(Text(v).IndexOf(Text(f), (int)Math.Min(Text(v).Length, Math.Max(0, Convert.ToInt64(st) - 1)), StringComparison.OrdinalIgnoreCase) + 1), true);
            c.CreateFunction<object, object>("tsql_isnumeric", v => IsNumeric(v) ? 1L : 0L, true);
            c.CreateFunction<object, object>("tsql_isdate", v => !Null(v) && !IsNumber(v) && ToDate(v) != null ? 1L : 0L, true);
            c.CreateFunction<object, object>("tsql_ceiling", v => Null(v) ? null : v is long ? v : Math.Ceiling(Convert.ToDouble(Number(v, "float"))), true);
            c.CreateFunction<object, object>("tsql_floor", v => Null(v) ? null : v is long ? v : Math.Floor(Convert.ToDouble(Number(v, "float"))), true);
            c.CreateFunction<object, object, object>("tsql_round", (v, n) => Null(v) || Null(n) ? null : Round(Number(v, "float"), (int)Convert.ToInt64(n)), true);
            // A negative count throws here, as does REPLICATE's Enumerable.Repeat below; SQL
            // Server returns NULL for both.
            c.CreateFunction<object, object>("tsql_space", n => Null(n) ? null : new string(' ', (int)Convert.ToInt64(n)), true);
            c.CreateFunction<object, object, object>("tsql_replicate", (v, n) => Null(v) || Null(n) ? null : string.Concat(Enumerable.Repeat(Text(v), (int)Convert.ToInt64(n))), true);
            c.CreateFunction<object, object>("tsql_dt", v => v is string s && ToDate(s) is DateTime d ? FormatDate(d) : v, true);
            c.CreateFunction<object, object>("binary_checksum", v => Null(v) ? null : (long)Text(v).Aggregate(0, (h, ch) => unchecked(h * 31 + ch)), true);
            c.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        }

        /// <summary>ROUND(x, n): half away from zero; n below zero rounds to tens, hundreds ...</summary>
        static object Round(object v, int n)
        {
            if (v is long l) return n >= 0 ? l : (long)(Math.Round(l / Math.Pow(10, -n), MidpointRounding.AwayFromZero) * Math.Pow(10, -n));
            double d = Convert.ToDouble(v);
            if (n >= 0 && Math.Abs(d) < 7.9e27) return (double)Math.Round((decimal)d, Math.Min(n, 28), MidpointRounding.AwayFromZero);
            return Math.Round(d / Math.Pow(10, -n), MidpointRounding.AwayFromZero) * Math.Pow(10, -n);
        }

        static string Substring(string s, long start, long len)
        {
            long from = Math.Max(1, start), to = start + len;   // exclusive, 1-based
            // A negative length gives an empty string here, for SUBSTRING and LEFT alike; SQL
            // Server raises an invalid length error.
            if (to <= from || from > s.Length) return "";
            return s.Substring((int)from - 1, (int)(Math.Min(to, s.Length + 1) - from));
        }
    }
}
