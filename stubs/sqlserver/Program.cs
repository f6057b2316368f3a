// Stand-in for Microsoft SQL Server written for this project (a TDS server over SQLite):
// the listener and the TDS 7.4 protocol, as much of it as Mono's System.Data.SqlClient uses.
//
// Usage: dotnet stubs/sqlserver/bin/Release/net10.0/sqlserver.dll --db PATH --schema PATH [--port 1433]
//   --db      SQLite database file; created from --schema when it does not exist
//   --schema  T-SQL schema (db/schema.sql): batches separated by GO lines; its procedures are
//             loaded at every start
// It listens on 127.0.0.1 and accepts any login, database and password.
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Program
{
    static Engine engine;

    static void Main(string[] args)
    {
        string dbPath = null, schema = null; int port = 1433;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--db": dbPath = args[i + 1]; break;
                case "--schema": schema = args[i + 1]; break;
                case "--port": port = int.Parse(args[i + 1]); break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        if (dbPath == null || schema == null) { Console.Error.WriteLine("usage: sqlserver --db PATH --schema PATH [--port 1433]"); Environment.Exit(2); }
        engine = new Engine(dbPath, schema);
        // Only the loopback address is bound, so clients on other hosts cannot connect, whereas
        // SQL Server can listen on every interface it is configured for.
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine("sqlserver stand-in listening on 127.0.0.1:" + port + " (db " + dbPath + ")");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(() =>
            {
                try { using (c) new Session(c.GetStream(), engine).Serve(); }
                catch (Exception e) when (e is not (IOException or SocketException or ObjectDisposedException)) { Console.Error.WriteLine(e); }
                catch { }
            }) { IsBackground = true }.Start();
        }
    }
}

class Session
{
    readonly Stream s; readonly Engine engine;
    int packetSize = 4096;
    readonly MemoryStream o = new();
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    public Session(Stream s, Engine e) { this.s = s; engine = e; }

    public void Serve()
    {
        while (true)
        {
            var (type, status, data) = ReadMessage();
            if (data == null) return;
            // status bits 0x08/0x10 (reset connection): there is no session state to reset
            switch (type)
            {
                case 0x12: PreLogin(); break;
                case 0x10: Login(data); break;
                case 0x01: SqlBatch(data); break;
                case 0x03: Rpc(data); break;
                case 0x06: Done(0xFD, 0x0020, 0, 0); break; // attention: acknowledge (requests are answered whole)
                default: Error("Unsupported TDS message type " + type + "."); Done(0xFD, 0x0002, 0, 0); break;
            }
            Flush();
        }
    }

    (byte, byte, byte[]) ReadMessage()
    {
        var h = new byte[8]; var body = new MemoryStream(); byte type = 0, status = 0;
        do
        {
            if (!ReadFull(h, 8)) return (0, 0, null);
            int len = h[2] << 8 | h[3];
            if (body.Length == 0) { type = h[0]; status = h[1]; }
            var b = new byte[len - 8];
            if (!ReadFull(b, b.Length)) return (0, 0, null);
            body.Write(b);
            if (h[0] == 0x06) break;
        } while ((h[1] & 1) == 0);
        return (type, status, body.ToArray());
    }

    bool ReadFull(byte[] b, int n)
    {
        for (int k = 0; k < n;) { int r = s.Read(b, k, n - k); if (r <= 0) return false; k += r; }
        return true;
    }

    void Flush()
    {
        var d = o.ToArray(); o.SetLength(0);
        int max = packetSize - 8, pos = 0; byte id = 1;
        do
        {
            int n = Math.Min(max, d.Length - pos);
            var h = new byte[] { 0x04, (byte)(pos + n >= d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 };
            s.Write(h); s.Write(d, pos, n); pos += n;
        } while (pos < d.Length);
        s.Flush();
    }

    // ---- token writers ----
    void B(int v) => o.WriteByte((byte)v);
    void U16(int v) { B(v); B(v >> 8); }
    void I32(int v) => o.Write(BitConverter.GetBytes(v));
    void I64(long v) => o.Write(BitConverter.GetBytes(v));
    void BVar(string v) { B(v.Length); o.Write(Encoding.Unicode.GetBytes(v)); }
    void USVar(string v) { U16(v.Length); o.Write(Encoding.Unicode.GetBytes(v)); }

    void Done(int token, int status, int cmd, long count) { B(token); U16(status); U16(cmd); I64(count); }

    void Error(string msg)
    {
        B(0xAA); long lenPos = o.Position; U16(0);
        I32(50000); B(1); B(16); USVar(msg); BVar("sqlserver"); BVar(""); I32(1);
        var buf = o.GetBuffer(); int len = (int)(o.Position - lenPos - 2);
        buf[lenPos] = (byte)len; buf[lenPos + 1] = (byte)(len >> 8);
    }

    void EnvChange(int type, string nv, string old)
    {
        B(0xE3); U16(3 + 2 * nv.Length + 2 * old.Length); B(type); BVar(nv); BVar(old);
    }

    void PreLogin()
    {
        // VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS, terminator
        byte[] head = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF };
        o.Write(head);
        o.Write(new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }); B(2); B(0); I32(0); B(0);
    }

    void Login(byte[] d)
    {
        // No user name or password is checked. SQL Server rejects a failed login with error 18456
        // and closes the connection.
        int req = BitConverter.ToInt32(d, 8);
        if (req >= 512 && req <= 32767) packetSize = req;
        string Str(int at) { int off = BitConverter.ToUInt16(d, at), n = BitConverter.ToUInt16(d, at + 2); return Encoding.Unicode.GetString(d, off, n * 2); }
        var dbName = Str(68); if (dbName == "") dbName = "master";
        var prog = "Microsoft SQL Server";
        B(0xAD); U16(1 + 4 + 1 + 2 * prog.Length + 4); B(1); o.Write(new byte[] { 0x74, 0, 0, 4 }); BVar(prog); o.Write(new byte[] { 16, 0, 0x07, 0xD0 });
        // Any database name is accepted and reported as current, and every name uses the one
        // SQLite file. SQL Server fails the login when the requested database does not exist or
        // cannot be opened.
        EnvChange(1, dbName, "master");
        EnvChange(2, "us_english", "");
        B(0xE3); U16(1 + 1 + 5 + 1); B(7); B(5); o.Write(Collation); B(0);
        EnvChange(4, packetSize.ToString(), "4096");
        Done(0xFD, 0, 0, 0);
    }

    static int SkipHeaders(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0;

    void SqlBatch(byte[] d)
    {
        int at = SkipHeaders(d);
        var sql = Encoding.Unicode.GetString(d, at, d.Length - at);
        var outs = new List<Result>(); string err = null;
        // The first failing statement ends the whole batch, while result sets produced before it
        // are still sent. For many errors SQL Server ends only the failing statement and runs the
        // rest of the batch.
        try { engine.Batch(sql, new Ctx(), outs); } catch (Exception e) { err = Message(e); }
        for (int i = 0; i < outs.Count; i++)
            SendResult(outs[i], 0xFD, err != null || i < outs.Count - 1);
        if (err != null) { Error(err); Done(0xFD, 0x0002, 0, 0); }
        else if (outs.Count == 0) Done(0xFD, 0, 0, 0);
    }

    static string Message(Exception e) => e switch
    {
        SqlError or Microsoft.Data.Sqlite.SqliteException or InvalidOperationException => e.Message,
        _ => Log(e)
    };

    static string Log(Exception e) { Console.Error.WriteLine(e); return "Internal error in the stand-in: " + e.Message; }

    void SendResult(Result r, int doneToken, bool more)
    {
        int st = (more ? 1 : 0) | (r.Count >= 0 ? 0x10 : 0);
        if (r.IsSelect)
        {
            B(0x81); U16(r.Cols.Count);
            foreach (var (name, t) in r.Cols) { I32(0); U16(1); TypeInfo(t); BVar(name); }
            foreach (var row in r.Rows) { B(0xD1); for (int i = 0; i < row.Length; i++) Value(r.Cols[i].Type, row[i]); }
        }
        Done(doneToken, st, r.IsSelect ? 0xC1 : 0xC3, Math.Max(r.Count, 0));
    }

    void TypeInfo(T t)
    {
        switch (t)
        {
            case T.Int: B(0x26); B(4); break;
            case T.BigInt: B(0x26); B(8); break;
            case T.Bit: B(0x68); B(1); break;
            case T.Float: B(0x6D); B(8); break;
            case T.DateTime: B(0x6F); B(8); break;
            // Every text column is described with a fixed maximum of 8000 bytes, that is
            // nvarchar(4000), instead of its declared length. Reader metadata such as the column
            // size therefore differs from SQL Server.
            case T.NVarChar: B(0xE7); U16(8000); o.Write(Collation); break;
            case T.NText: B(0xE7); U16(0xFFFF); o.Write(Collation); break;
        }
    }

    void Value(T t, object v)
    {
        DateTime? dt = t == T.DateTime ? Engine.ToDate(v) : null;
        if (v == null || (t == T.DateTime && dt == null))
        {
            if (t == T.NVarChar) U16(0xFFFF); else if (t == T.NText) I64(-1); else B(0);
            return;
        }
        switch (t)
        {
            case T.Int: B(4); I32((int)Num(v)); break;
            case T.BigInt: B(8); I64(Num(v)); break;
            case T.Bit: B(1); B(Num(v) != 0 ? 1 : 0); break;
            case T.Float: B(8); o.Write(BitConverter.GetBytes(v is double d ? d : SafeDouble(v))); break;
            case T.DateTime:
                {
                    B(8); var x = dt.Value; var base0 = new DateTime(1900, 1, 1);
                    int days = (int)(x.Date - base0).TotalDays;
                    long ticks = (long)Math.Round(x.TimeOfDay.TotalMilliseconds * 0.3);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    I32(days); I32((int)ticks); break;
                }
            case T.NVarChar:
                { var b = Encoding.Unicode.GetBytes(Engine.ToStr(v)); U16(b.Length); o.Write(b); break; }
            case T.NText:
                {
                    var b = Encoding.Unicode.GetBytes(Engine.ToStr(v)); I64(b.Length);
                    if (b.Length > 0) { I32(b.Length); o.Write(b); }
                    I32(0); break;
                }
        }
    }

    // values of the wrong storage class in a typed column ('' in an int column): convert like SQL Server would
    static long Num(object v) { try { return Engine.ToLong(v); } catch (SqlError) { return 0; } }
    static double SafeDouble(object v) { try { return Engine.ToDouble(v); } catch (SqlError) { return 0; } }

    // ---- RPC ----
    class Param { public string Name; public object Val; public T Type; public bool Out, Default; }

    void Rpc(byte[] d)
    {
        var r = new BinaryReader(new MemoryStream(d));
        r.BaseStream.Position = SkipHeaders(d);
        int nlen = r.ReadUInt16(); string name; int procId = 0;
        if (nlen == 0xFFFF) { procId = r.ReadUInt16(); name = "#" + procId; }
        else name = Encoding.Unicode.GetString(r.ReadBytes(nlen * 2));
        r.ReadUInt16(); // option flags
        var ps = new List<Param>(); string err = null;
        var outs = new List<Result>(); Ctx c = null;
        try
        {
            while (r.BaseStream.Position < d.Length)
            {
                var p = new Param { Name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)) };
                int status = r.ReadByte(); p.Out = (status & 1) != 0; p.Default = (status & 2) != 0; // a null (not DBNull) Value
                p.Val = ReadValue(r, out p.Type);
                ps.Add(p);
            }
            if (procId == 10 || Engine.ProcName(name) == "sp_executesql")
            {
                c = new Ctx();
                foreach (var p in ps.Skip(2))
                {
                    if (p.Default) throw new SqlError("The parameterized query expects the parameter '" + p.Name + "', which was not supplied.");
                    c.Vars[p.Name.ToLowerInvariant()] = p.Val;
                }
                engine.Batch(Engine.ToStr(ps[0].Val), c, outs);
            }
            else c = engine.Call(name, ps.Where(p => !p.Default).Select(p => (p.Name.ToLowerInvariant(), p.Val)).ToList(), outs);
        }
        catch (Exception e) { err = Message(e); }
        foreach (var res in outs) SendResult(res, 0xFF, true);
        if (err != null) { Error(err); Done(0xFE, 0x0002, 0, 0); return; }
        B(0x79); I32(c.Ret);
        for (int i = 0; i < ps.Count; i++)
        {
            var p = ps[i]; if (!p.Out) continue;
            c.Vars.TryGetValue(p.Name.ToLowerInvariant(), out var v);
            B(0xAC); U16(i); BVar(p.Name); B(1); I32(0); U16(1); TypeInfo(p.Type); Value(p.Type, v);
        }
        Done(0xFE, 0, 0, 0);
    }

    // Reads TYPE_INFO and value of an RPC parameter; returns a value SQLite can bind.
    static object ReadValue(BinaryReader r, out T t)
    {
        int type = r.ReadByte(); t = T.NVarChar;
        switch (type)
        {
            case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F: // INTN, INT1, INT2, INT4, INT8
                {
                    int len = type switch { 0x30 => 1, 0x34 => 2, 0x38 => 4, 0x7F => 8, _ => r.ReadByte() };
                    int vl = type == 0x26 ? r.ReadByte() : len;
                    t = len == 8 ? T.BigInt : T.Int;
                    return vl switch { 0 => null, 1 => (long)r.ReadByte(), 2 => (long)r.ReadInt16(), 4 => (long)r.ReadInt32(), _ => r.ReadInt64() };
                }
            case 0x68: case 0x32: // BITN, BIT
                { t = T.Bit; if (type == 0x68) r.ReadByte(); int vl = type == 0x68 ? r.ReadByte() : 1; return vl == 0 ? null : (long)r.ReadByte(); }
            case 0x6D: case 0x3E: case 0x3B: // FLTN, FLT8, FLT4
                {
                    t = T.Float; if (type == 0x6D) r.ReadByte();
                    int vl = type == 0x6D ? r.ReadByte() : type == 0x3E ? 8 : 4;
                    return vl == 0 ? null : vl == 4 ? (double)r.ReadSingle() : r.ReadDouble();
                }
            case 0x6E: // MONEYN
                {
                    t = T.Float; r.ReadByte(); int vl = r.ReadByte();
                    if (vl == 0) return null;
                    if (vl == 4) return r.ReadInt32() / 10000.0;
                    long hi = r.ReadInt32(), lo = r.ReadUInt32(); return ((hi << 32) | lo) / 10000.0;
                }
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    t = T.Float; r.ReadByte(); r.ReadByte(); int scale = r.ReadByte(); int vl = r.ReadByte();
                    if (vl == 0) return null;
                    int sign = r.ReadByte(); var mag = r.ReadBytes(vl - 1);
                    var n = new System.Numerics.BigInteger(mag, isUnsigned: true);
                    return (sign == 1 ? 1 : -1) * (double)n / Math.Pow(10, scale);
                }
            case 0x6F: // DATETIMN
                {
                    t = T.DateTime; r.ReadByte(); int vl = r.ReadByte();
                    if (vl == 0) return null;
                    DateTime x = vl == 4 ? new DateTime(1900, 1, 1).AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
                        : new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0));
                    return Date(x);
                }
            case 0x28: case 0x2A: // DATEN, DATETIME2N
                {
                    t = T.DateTime; int scale = type == 0x2A ? r.ReadByte() : 0; int vl = r.ReadByte();
                    if (vl == 0) return null;
                    long tm = 0; for (int i = 0; i < vl - 3; i++) tm |= (long)r.ReadByte() << (8 * i);
                    int days = r.ReadByte() | r.ReadByte() << 8 | r.ReadByte() << 16;
                    return Date(new DateTime(1, 1, 1).AddDays(days).AddTicks(tm * (long)Math.Pow(10, 7 - scale)));
                }
            case 0x24: // GUID
                { r.ReadByte(); int vl = r.ReadByte(); return vl == 0 ? null : new Guid(r.ReadBytes(16)).ToString(); }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: // (N)VARCHAR, (N)CHAR, VARBINARY, BINARY
                {
                    int max = r.ReadUInt16(); bool text = type is not (0xA5 or 0xAD);
                    if (text) r.ReadBytes(5);
                    t = max == 0xFFFF ? T.NText : T.NVarChar;
                    byte[] b = max == 0xFFFF ? Plp(r) : ReadLen16(r);
                    return Bytes(b, type);
                }
            case 0x63: case 0x23: case 0x22: // NTEXT, TEXT, IMAGE
                {
                    t = T.NText; r.ReadInt32(); if (type != 0x22) r.ReadBytes(5);
                    int vl = r.ReadInt32(); return vl < 0 ? null : Bytes(r.ReadBytes(vl), type);
                }
            case 0xF1: // XML
                { if (r.ReadByte() != 0) throw new SqlError("XML schema collections are not supported."); t = T.NText; return Bytes(Plp(r), 0xE7); }
        }
        throw new SqlError("Unsupported parameter type 0x" + type.ToString("X2") + ".");
    }

    static string Date(DateTime x) => x.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);

    static object Bytes(byte[] b, int type) => b == null ? null : type switch
    {
        0xE7 or 0xEF or 0x63 => Encoding.Unicode.GetString(b),
        0xA5 or 0xAD or 0x22 => b,
        _ => Encoding.Latin1.GetString(b)
    };

    static byte[] ReadLen16(BinaryReader r) { int n = r.ReadUInt16(); return n == 0xFFFF ? null : r.ReadBytes(n); }

    static byte[] Plp(BinaryReader r)
    {
        ulong total = r.ReadUInt64();
        if (total == ulong.MaxValue) return null;
        var m = new MemoryStream();
        for (int n; (n = r.ReadInt32()) != 0;) m.Write(r.ReadBytes(n));
        return m.ToArray();
    }
}
