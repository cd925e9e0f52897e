// Stand-in for Microsoft SQL Server: the TDS 7.4 protocol as SqlClient speaks it, without encryption.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    public class TdsConnection
    {
        const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, TransMgr = 0x0E, Reply = 0x04;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // Latin1_General CI_AS, code page 1252

        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream net;
        Session session;
        string loginDatabase = "master";
        int packetSize = 4096;
        byte lastStatus;

        public TdsConnection(Server server, TcpClient client) { this.server = server; this.client = client; net = client.GetStream(); }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var msg = ReadMessage(out byte type);
                    if (msg == null) break;
                    switch (type)
                    {
                        case PreLogin: SendPreLogin(); break;
                        case Login7: Login(msg); break;
                        case SqlBatch: if ((lastStatus & 0x08) != 0) Reset(); Batch(msg); break;
                        case Rpc: if ((lastStatus & 0x08) != 0) Reset(); RpcCall(msg); break;
                        case TransMgr: if ((lastStatus & 0x08) != 0) Reset(); Transaction(msg); break;
                        // An attention only gets an acknowledging DONE. Each request has already
                        // run to completion before the next message is read, so nothing is
                        // cancelled, unlike SQL Server, which stops the running request.
                        case Attention: var w = new TokenWriter(); w.Done(0x0020, 0, 0, -1); Send(w); break;
                        default: return;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { session?.Dispose(); client.Close(); }
        }

        void Reset()
        {
            session.ResetConnection(loginDatabase);
            resetPending = true;
        }
        bool resetPending;

        #region Packets

        byte[] ReadMessage(out byte type)
        {
            var body = new MemoryStream(); type = 0;
            var head = new byte[8];
            while (true)
            {
                if (!ReadFull(head, 8)) return null;
                type = head[0];
                int len = (head[2] << 8) | head[3];
                var data = new byte[len - 8];
                if (!ReadFull(data, data.Length)) return null;
                body.Write(data, 0, data.Length);
                if (body.Length == data.Length) lastStatus = head[1];
                if ((head[1] & 0x01) != 0) return body.ToArray();
            }
        }

        bool ReadFull(byte[] buf, int n)
        {
            int off = 0;
            while (off < n) { int r = net.Read(buf, off, n - off); if (r <= 0) return false; off += r; }
            return true;
        }

        void Send(TokenWriter w) => Send(w.ToArray());

        void Send(byte[] data)
        {
            int max = packetSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = Reply; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Buffer.BlockCopy(data, off, p, 8, n);
                net.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
        }

        #endregion

        #region Login

        void SendPreLogin()
        {
            // options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            var opts = new List<(byte, byte[])> { (0, new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
            int off = opts.Count * 5 + 1;
            var ms = new MemoryStream();
            foreach (var (tok, val) in opts) { ms.WriteByte(tok); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte((byte)(val.Length >> 8)); ms.WriteByte((byte)val.Length); off += val.Length; }
            ms.WriteByte(0xFF);
            foreach (var (_, val) in opts) ms.Write(val, 0, val.Length);
            Send(ms.ToArray());
        }

        static string LoginString(byte[] m, int at)
        {
            int off = BitConverter.ToUInt16(m, at), len = BitConverter.ToUInt16(m, at + 2);
            return Encoding.Unicode.GetString(m, off, len * 2);
        }

        void Login(byte[] m)
        {
            uint requested = BitConverter.ToUInt32(m, 8);
            if (requested >= 512 && requested <= 32767) packetSize = (int)requested;
            // The user name is read, but no password is checked, so any SQL login succeeds once
            // its database opens. SQL Server authenticates the login.
            string user = LoginString(m, 40);
            string database = LoginString(m, 68);
            if (database.Length == 0) database = "master";
            var w = new TokenWriter();
            if ((m[24 + 1] & 0x80) != 0 && user.Length == 0)
            {
                // integrated security: no Windows logins here
                w.Error(18452, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.", 14);
                w.Done(0x0002, 0, 0, -1); Send(w); return;
            }
            try { session = new Session(server, database); }
            catch (SqlError e)
            {
                w.Error(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.", 11);
                w.Error(18456, "Login failed for user '" + user + "'.", 14);
                w.Done(0x0002, 0, 0, -1); Send(w); return;
            }
            loginDatabase = session.Database;
            w.EnvChange(1, session.Database, "master");
            w.EnvChangeBytes(7, Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            // LOGINACK: interface, TDS 7.4, program name, version
            var name = "Microsoft SQL Server";
            w.B(0xAD); w.U16((ushort)(1 + 4 + 1 + name.Length * 2 + 4));
            w.B(1); w.B(0x74); w.B(0); w.B(0); w.B(4);
            w.BVarChar(name); w.B(11); w.B(0); w.B(0x0C); w.B(0x38);
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(0, 0, 0, -1);
            Send(w);
        }

        #endregion

        #region Requests

        static int SkipHeaders(byte[] m) => m.Length >= 4 ? (int)BitConverter.ToUInt32(m, 0) : 0;

        void Batch(byte[] m)
        {
            int off = SkipHeaders(m);
            string sql = Encoding.Unicode.GetString(m, off, m.Length - off);
            var w = Begin();
            WriteResults(w, session.Execute(sql, null), false);
            Send(w);
        }

        TokenWriter Begin()
        {
            var w = new TokenWriter();
            if (resetPending) { w.EnvChangeBytes(18, new byte[0], new byte[0]); resetPending = false; }
            return w;
        }

        void RpcCall(byte[] m)
        {
            var r = new Reader(m, SkipHeaders(m));
            var w = Begin();
            while (r.Pos < m.Length)
            {
                int nameLen = r.U16();
                string proc; int procId = 0;
                if (nameLen == 0xFFFF) { procId = r.U16(); proc = procId == 10 ? "sp_executesql" : "#" + procId; }
                else proc = r.Str(nameLen);
                r.U16();   // option flags
                var pars = new List<(string, object)>();
                while (r.Pos < m.Length && m[r.Pos] != 0x80 && m[r.Pos] != 0xFF)
                {
                    string pname = r.Str(r.B());
                    r.B();  // status
                    pars.Add((pname, r.TypedValue()));
                }
                if (r.Pos < m.Length) r.Pos++;
                // Only sp_executesql is run. Any other procedure, system procedures such as
                // sp_prepexec included, gets error 2812 here, although SQL Server provides them.
                if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && pars.Count > 0)
                {
                    var dict = new Dictionary<string, object>();
                    // Only parameter values from the third one on are bound. The definition string
                    // in the second is skipped, so declared types are not checked and OUTPUT
                    // parameters return no values, unlike SQL Server.
                    for (int i = 2; i < pars.Count; i++) dict[pars[i].Item1.ToLowerInvariant()] = pars[i].Item2;
                    WriteResults(w, session.Execute(Convert.ToString(pars[0].Item2), dict), true);
                }
                else
                {
                    w.Error(2812, "Could not find stored procedure '" + proc + "'.", 16);
                    w.DoneKind(0xFE, 0x0002, 0, 0, -1);
                }
            }
            Send(w);
        }

        void Transaction(byte[] m)
        {
            var r = new Reader(m, SkipHeaders(m));
            int req = r.U16();
            var w = Begin();
            try
            {
                // Requests other than the three handled get an empty reply, and the transaction
                // name after a rollback request is not read. SQL Server can use that name to roll
                // back to a savepoint.
                Result res = req switch
                {
                    5 => session.Begin(),
                    7 => session.Commit(),
                    8 => session.Rollback(),
                    _ => new Result(),
                };
                if (req == 7 && m.Length > r.Pos + 1)
                {
                    // commit with "begin a new one" flag
                    r.Str(r.B()); byte flags = r.B();
                    WriteTx(w, res);
                    if ((flags & 1) != 0) WriteTx(w, session.Begin());
                }
                else WriteTx(w, res);
                w.Done(0, 0, 0, -1);
            }
            catch (SqlError e) { w.Error(e.Number, e.Message, e.Class); w.Done(0x0002, 0, 0, -1); }
            Send(w);
        }

        void WriteTx(TokenWriter w, Result r)
        {
            var id = BitConverter.GetBytes(session.TxId);
            if (r.Tx == 1) w.EnvChangeBytes(8, id, new byte[0]);
            if (r.Tx == 2) w.EnvChangeBytes(9, new byte[0], id);
            if (r.Tx == 3) w.EnvChangeBytes(10, new byte[0], id);
        }

        void WriteResults(TokenWriter w, List<Result> results, bool inProc)
        {
            byte doneToken = inProc ? (byte)0xFF : (byte)0xFD;
            bool failed = false;
            for (int i = 0; i < results.Count; i++)
            {
                var r = results[i];
                bool last = i == results.Count - 1 && !inProc;
                ushort more = (ushort)(last ? 0 : 1);
                ushort inTx = (ushort)(session.TxId != 0 ? 0 : 0);
                if (r.Error != null)
                {
                    failed = true;
                    w.Error(r.Error.Number, r.Error.Message, r.Error.Class);
                    w.DoneKind(doneToken, (ushort)(0x0002 | more), 0, 0, -1);
                    continue;
                }
                WriteTx(w, r);
                if (r.NewDatabase != null) w.EnvChange(1, r.NewDatabase, "master");
                if (r.Columns != null)
                {
                    w.ColMetadata(r.Columns);
                    foreach (var row in r.Rows) w.Row(r.Columns, row);
                    w.DoneKind(doneToken, (ushort)(0x0010 | more | inTx), 0xC1, r.Rows.Count, 0);
                }
                else if (r.Count >= 0)
                    w.DoneKind(doneToken, (ushort)(0x0010 | more), r.Verb == "INSERT" ? (ushort)0xC3 : r.Verb == "DELETE" ? (ushort)0xC4 : (ushort)0xC5, r.Count, 0);
                else
                    w.DoneKind(doneToken, more, 0, 0, -1);
            }
            if (results.Count == 0 && !inProc) w.Done(0, 0, 0, -1);
            if (inProc)
            {
                w.B(0x79); w.I32(failed ? -6 : 0);
                w.DoneKind(0xFE, (ushort)(failed ? 0x0002 : 0), 0xE0, 0, -1);
            }
        }

        #endregion
    }

    /// <summary>Reads the typed parameter values of an RPC request.</summary>
    class Reader
    {
        readonly byte[] m; public int Pos;
        public Reader(byte[] m, int pos) { this.m = m; Pos = pos; }
        public byte B() => m[Pos++];
        public ushort U16() { var v = BitConverter.ToUInt16(m, Pos); Pos += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(m, Pos); Pos += 4; return v; }
        public ulong U64() { var v = BitConverter.ToUInt64(m, Pos); Pos += 8; return v; }
        public string Str(int chars) { var s = Encoding.Unicode.GetString(m, Pos, chars * 2); Pos += chars * 2; return s; }
        public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(m, Pos, b, 0, n); Pos += n; return b; }

        byte[] Plp()
        {
            ulong total = U64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true) { int n = I32(); if (n == 0) break; ms.Write(m, Pos, n); Pos += n; }
            return ms.ToArray();
        }

        static readonly DateTime Base = new DateTime(1900, 1, 1);

        public object TypedValue()
        {
            byte t = B();
            switch (t)
            {
                case 0x1F: return null;
                case 0x30: return B();
                case 0x32: return B() != 0;
                case 0x34: { var v = BitConverter.ToInt16(m, Pos); Pos += 2; return v; }
                case 0x38: return I32();
                case 0x7F: return (long)U64();
                case 0x3B: { var v = BitConverter.ToSingle(m, Pos); Pos += 4; return v; }
                case 0x3E: { var v = BitConverter.ToDouble(m, Pos); Pos += 8; return v; }
                case 0x3D: return DateTime8();
                case 0x3C: return Money(8);
            }
            if (t == 0x26 || t == 0x68 || t == 0x6D || t == 0x6E || t == 0x6F || t == 0x24)
            {
                B(); int len = B();
                if (len == 0) return null;
                switch (t)
                {
                    case 0x26: switch (len) { case 1: return B(); case 2: { var v = BitConverter.ToInt16(m, Pos); Pos += 2; return v; } case 4: return I32(); default: return (long)U64(); }
                    case 0x68: return B() != 0;
                    case 0x6D: if (len == 4) { var v = BitConverter.ToSingle(m, Pos); Pos += 4; return v; } else { var v = BitConverter.ToDouble(m, Pos); Pos += 8; return v; }
                    case 0x6E: return Money(len);
                    case 0x6F: if (len == 8) return DateTime8(); { int days = U16(), mins = U16(); return Base.AddDays(days).AddMinutes(mins); }
                    default: return new Guid(Bytes(16));
                }
            }
            if (t == 0x6A || t == 0x6C)
            {
                B(); B(); byte scale = B();
                int len = B(); if (len == 0) return null;
                bool pos = B() == 1;
                var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                var d = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                return pos ? d : -d;
            }
            if (t == 0x28) { int len = B(); if (len == 0) return null; return DateOnly(); }
            if (t == 0x29 || t == 0x2A || t == 0x2B)
            {
                byte scale = B(); int len = B(); if (len == 0) return null;
                int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                ulong units = 0; for (int i = 0; i < tlen; i++) units |= (ulong)B() << (8 * i);
                var time = TimeSpan.FromTicks((long)(units * (ulong)Math.Pow(10, 7 - scale)));
                if (t == 0x29) return time;
                var dt = DateOnly().Add(time);
                if (t == 0x2B) { short offs = BitConverter.ToInt16(m, Pos); Pos += 2; return dt.AddMinutes(offs); }
                return dt;
            }
            if (t == 0xA5 || t == 0xA7 || t == 0xAD || t == 0xAF || t == 0xE7 || t == 0xEF)
            {
                int max = U16();
                bool chars = t != 0xA5 && t != 0xAD;
                if (chars) Bytes(5);
                byte[] data;
                if (max == 0xFFFF) data = Plp();
                else { int len = U16(); data = len == 0xFFFF ? null : Bytes(len); }
                if (data == null) return null;
                if (!chars) return data;
                return t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(data) : TdsText.Ansi.GetString(data);
            }
            if (t == 0x22 || t == 0x23 || t == 0x63)
            {
                I32();
                if (t != 0x22) Bytes(5);
                int len = I32(); if (len == -1) return null;
                var data = Bytes(len);
                return t == 0x22 ? data : t == 0x63 ? Encoding.Unicode.GetString(data) : TdsText.Ansi.GetString(data);
            }
            if (t == 0xF1)
            {
                if (B() != 0) { Str(B()); Str(B()); Str(U16()); }
                var data = Plp(); return data == null ? null : Encoding.Unicode.GetString(data);
            }
            throw new SqlError(8009, "The incoming TDS parameter type 0x" + t.ToString("X2") + " is not supported.");
        }

        DateTime DateOnly() { int days = m[Pos] | (m[Pos + 1] << 8) | (m[Pos + 2] << 16); Pos += 3; return new DateTime(1, 1, 1).AddDays(days); }

        DateTime DateTime8()
        {
            int days = I32(); uint ticks = (uint)I32();
            return Base.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }

        decimal Money(int len)
        {
            long v;
            if (len == 4) v = I32();
            else { long hi = I32(); uint lo = (uint)I32(); v = (hi << 32) | lo; }
            return v / 10000m;
        }
    }

    static class TdsText
    {
        public static readonly Encoding Ansi;
        static TdsText() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); Ansi = Encoding.GetEncoding(1252); }
    }

    /// <summary>Builds the tokens of a reply.</summary>
    class TokenWriter
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime Base = new DateTime(1900, 1, 1);
        readonly MemoryStream ms = new MemoryStream();
        public byte[] ToArray() => ms.ToArray();
        public void B(byte b) => ms.WriteByte(b);
        public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
        public void U16(ushort v) => Bytes(BitConverter.GetBytes(v));
        public void I32(int v) => Bytes(BitConverter.GetBytes(v));
        public void U32(uint v) => Bytes(BitConverter.GetBytes(v));
        public void I64(long v) => Bytes(BitConverter.GetBytes(v));
        public void BVarChar(string s) { B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { U16((ushort)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string nv, string ov)
        {
            B(0xE3); U16((ushort)(1 + 1 + nv.Length * 2 + 1 + ov.Length * 2)); B(type); BVarChar(nv); BVarChar(ov);
        }

        public void EnvChangeBytes(byte type, byte[] nv, byte[] ov)
        {
            B(0xE3); U16((ushort)(1 + 1 + nv.Length + 1 + ov.Length)); B(type); B((byte)nv.Length); Bytes(nv); B((byte)ov.Length); Bytes(ov);
        }

        public void Error(int number, string msg, byte cls)
        {
            string server = "127.0.0.1";
            // Every error reports the same fixed server name, state 1 and line number 1, whatever
            // statement failed. SQL Server sends the real server name and the line in the batch.
            B(0xAA); U16((ushort)(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            I32(number); B(1); B(cls); USVarChar(msg); BVarChar(server); BVarChar(""); I32(1);
        }

        public void Done(ushort status, ushort cmd, long count, int _) => DoneKind(0xFD, status, cmd, count, 0);

        public void DoneKind(byte token, ushort status, ushort cmd, long count, int _)
        {
            B(token); U16(status); U16(cmd); I64(Math.Max(0, count));
        }

        public void ColMetadata(List<Col> cols)
        {
            B(0x81); U16((ushort)cols.Count);
            foreach (var c in cols)
            {
                // Every column gets the same fixed flags, whatever NOT NULL constraints its table
                // has. SQL Server sends flags that match each column's definition.
                U32(0); U16(0x0009);
                var t = c.Type;
                switch (t.Kind)
                {
                    case SqlKind.Int: B(0x26); B(4); break;
                    case SqlKind.BigInt: B(0x26); B(8); break;
                    case SqlKind.SmallInt: B(0x26); B(2); break;
                    case SqlKind.TinyInt: B(0x26); B(1); break;
                    case SqlKind.Bit: B(0x68); B(1); break;
                    case SqlKind.Decimal: B(0x6A); B(17); B(t.Precision); B(t.Scale); break;
                    case SqlKind.Money: B(0x6E); B(8); break;
                    case SqlKind.SmallMoney: B(0x6E); B(4); break;
                    case SqlKind.Float: B(0x6D); B(8); break;
                    case SqlKind.Real: B(0x6D); B(4); break;
                    case SqlKind.DateTime: B(0x6F); B(8); break;
                    case SqlKind.SmallDateTime: B(0x6F); B(4); break;
                    case SqlKind.Guid: B(0x24); B(16); break;
                    case SqlKind.NVarChar: B(0xE7); U16(t.Length < 0 ? (ushort)0xFFFF : (ushort)(t.Length * 2)); Bytes(Collation); break;
                    case SqlKind.NChar: B(0xEF); U16((ushort)(t.Length * 2)); Bytes(Collation); break;
                    case SqlKind.VarChar: B(0xA7); U16(t.Length < 0 ? (ushort)0xFFFF : (ushort)t.Length); Bytes(Collation); break;
                    case SqlKind.Char: B(0xAF); U16((ushort)t.Length); Bytes(Collation); break;
                    case SqlKind.VarBinary: B(0xA5); U16(t.Length < 0 ? (ushort)0xFFFF : (ushort)t.Length); break;
                    case SqlKind.Binary: B(0xAD); U16((ushort)t.Length); break;
                    case SqlKind.NText: case SqlKind.Text: case SqlKind.Image:
                        B(t.Kind == SqlKind.NText ? (byte)0x63 : t.Kind == SqlKind.Text ? (byte)0x23 : (byte)0x22);
                        I32(t.Kind == SqlKind.NText ? 0x3FFFFFFF : 0x7FFFFFFF);
                        if (t.Kind != SqlKind.Image) Bytes(Collation);
                        B(1); USVarChar(c.Table ?? "T");
                        break;
                }
                BVarChar(c.Name ?? "");
            }
        }

        static readonly byte[] TextPtr = new byte[16], Stamp = new byte[8];

        public void Row(List<Col> cols, object[] row)
        {
            B(0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i].Type, row[i]);
        }

        void Value(SqlType t, object v)
        {
            if (v != null)
            {
                try { v = Convert(t, v); } catch (Exception) { v = null; }
            }
            switch (t.Kind)
            {
                case SqlKind.Int: case SqlKind.BigInt: case SqlKind.SmallInt: case SqlKind.TinyInt:
                {
                    int len = t.Kind == SqlKind.Int ? 4 : t.Kind == SqlKind.BigInt ? 8 : t.Kind == SqlKind.SmallInt ? 2 : 1;
                    if (v == null) { B(0); return; }
                    B((byte)len); var bytes = BitConverter.GetBytes((long)v); ms.Write(bytes, 0, len); return;
                }
                case SqlKind.Bit: if (v == null) B(0); else { B(1); B((byte)((bool)v ? 1 : 0)); } return;
                case SqlKind.Decimal:
                {
                    if (v == null) { B(0); return; }
                    var d = (decimal)v;
                    var scaled = new BigInteger(Math.Round(Math.Abs(d) * (decimal)Math.Pow(10, t.Scale), 0, MidpointRounding.AwayFromZero));
                    var mag = new byte[16]; var raw = scaled.ToByteArray(isUnsigned: true); Buffer.BlockCopy(raw, 0, mag, 0, Math.Min(16, raw.Length));
                    B(17); B((byte)(d < 0 ? 0 : 1)); Bytes(mag); return;
                }
                case SqlKind.Money: case SqlKind.SmallMoney:
                {
                    if (v == null) { B(0); return; }
                    long units = (long)Math.Round((decimal)v * 10000m, MidpointRounding.AwayFromZero);
                    if (t.Kind == SqlKind.SmallMoney) { B(4); I32((int)units); }
                    else { B(8); I32((int)(units >> 32)); U32((uint)units); }
                    return;
                }
                case SqlKind.Float: if (v == null) B(0); else { B(8); Bytes(BitConverter.GetBytes((double)v)); } return;
                case SqlKind.Real: if (v == null) B(0); else { B(4); Bytes(BitConverter.GetBytes((float)(double)v)); } return;
                case SqlKind.DateTime: case SqlKind.SmallDateTime:
                {
                    if (v == null) { B(0); return; }
                    var d = (DateTime)v;
                    int days = (int)(d.Date - Base).TotalDays;
                    if (t.Kind == SqlKind.SmallDateTime) { B(4); U16((ushort)days); U16((ushort)d.TimeOfDay.TotalMinutes); return; }
                    B(8); I32(days); U32((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3)); return;
                }
                case SqlKind.Guid: if (v == null) B(0); else { B(16); Bytes(((Guid)v).ToByteArray()); } return;
                case SqlKind.NVarChar: case SqlKind.NChar: case SqlKind.VarChar: case SqlKind.Char: case SqlKind.VarBinary: case SqlKind.Binary:
                {
                    byte[] data = v == null ? null : v as byte[] ?? (t.Kind == SqlKind.NVarChar || t.Kind == SqlKind.NChar ? Encoding.Unicode.GetBytes((string)v) : TdsText.Ansi.GetBytes((string)v));
                    if (t.Length < 0)
                    {
                        if (data == null) { I64(-1); return; }
                        I64(data.Length); if (data.Length > 0) { I32(data.Length); Bytes(data); } I32(0); return;
                    }
                    if (data == null) { U16(0xFFFF); return; }
                    int limit = t.Kind == SqlKind.NVarChar || t.Kind == SqlKind.NChar ? t.Length * 2 : t.Length;
                    if (data.Length > limit) Array.Resize(ref data, limit);
                    U16((ushort)data.Length); Bytes(data); return;
                }
                default:
                {
                    if (v == null) { B(0); return; }
                    byte[] data = v as byte[] ?? (t.Kind == SqlKind.NText ? Encoding.Unicode.GetBytes((string)v) : TdsText.Ansi.GetBytes((string)v));
                    B(16); Bytes(TextPtr); Bytes(Stamp); I32(data.Length); Bytes(data); return;
                }
            }
        }

        /// <summary>A stored SQLite value as the .NET value of the column's SQL Server type.</summary>
        static object Convert(SqlType t, object v)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (t.Kind)
            {
                case SqlKind.Int: case SqlKind.BigInt: case SqlKind.SmallInt: case SqlKind.TinyInt:
                    return v is double d ? (long)Math.Truncate(d) : System.Convert.ToInt64(v is string s ? s.Trim() : v, inv);
                case SqlKind.Bit:
                    if (v is string b) return b.Trim() == "1" || b.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
                    return System.Convert.ToDouble(v, inv) != 0;
                case SqlKind.Decimal: case SqlKind.Money: case SqlKind.SmallMoney:
                    return Math.Round(System.Convert.ToDecimal(v, inv), t.Kind == SqlKind.Decimal ? t.Scale : 4, MidpointRounding.AwayFromZero);
                case SqlKind.Float: case SqlKind.Real: return System.Convert.ToDouble(v, inv);
                case SqlKind.DateTime: case SqlKind.SmallDateTime: return Functions.ToDate(v);
                case SqlKind.Guid: return v is byte[] g ? new Guid(g) : Guid.Parse(v.ToString());
                case SqlKind.VarBinary: case SqlKind.Binary: case SqlKind.Image: return v as byte[] ?? Encoding.UTF8.GetBytes(Functions.Text(v));
                default: return v is byte[] ? Encoding.UTF8.GetString((byte[])v) : Functions.Text(v);
            }
        }
    }
}
