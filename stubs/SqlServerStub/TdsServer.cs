// Stand-in for SQL Server: the TDS 7.4 side (MS-TDS) of the stub. It accepts any login, offers no
// TLS, and answers SQL batches, RPCs and transaction requests through Engine, which runs them on
// SQLite. Only what System.Data.SqlClient needs for this project's code is implemented.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub;

/// <summary>
/// Listens on loopback and reads each client's TDS messages on a task of its own, turning each
/// message into one reply through Engine, which works on a SQLite database built from the schema
/// script. Unlike SQL Server, which runs connections side by side, every request here runs under
/// one lock. While one connection holds a transaction, the others wait until it commits, rolls
/// back, or is rolled back when that connection closes.
/// </summary>
public sealed class TdsServer : IDisposable
{
    const int PacketSize = 4096;
    readonly TcpListener listener;
    readonly Engine engine;
    readonly object gate = new();
    Session txOwner;

    public TdsServer(string schemaScript, int port)
    {
        engine = new Engine();
        engine.RunScript(schemaScript);
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        });
    }

    public void Dispose() => listener.Stop();

    void Serve(TcpClient client)
    {
        var session = new Session();
        client.NoDelay = true;
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                while (ReadMessage(stream, out byte type, out byte status, out byte[] data))
                {
                    // A reset here puts only NOCOUNT back to its default and keeps the session's
                    // Identity value, whereas SQL Server resets the connection's whole session
                    // state.
                    if ((status & 0x18) != 0) session.NoCount = false; // reset of a pooled connection
                    Send(stream, type == 0x12 ? PreLogin() : Handle(session, type, data));
                }
            }
            catch (IOException) { }
            finally { lock (gate) { EndTransaction(session, false); } }
        }
    }

    static bool ReadMessage(Stream s, out byte type, out byte status, out byte[] data)
    {
        var body = new MemoryStream();
        var header = new byte[8];
        type = status = 0;
        do
        {
            if (!ReadExactly(s, header)) { data = null; return false; }
            if (body.Length == 0) { type = header[0]; status = header[1]; }
            var payload = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(s, payload)) { data = null; return false; }
            body.Write(payload);
        } while ((header[1] & 0x01) == 0);
        data = body.ToArray();
        return true;
    }

    static bool ReadExactly(Stream s, byte[] buffer)
    {
        try { s.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    static void Send(Stream s, byte[] reply)
    {
        int offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(PacketSize - 8, reply.Length - offset);
            bool last = offset + n == reply.Length;
            s.Write([0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0, .. reply.AsSpan(offset, n)]);
            offset += n;
        } while (offset < reply.Length);
        s.Flush();
    }

    // PRELOGIN answer: version 15.0, encryption not supported, no instance check, no MARS.
    static byte[] PreLogin() =>
    [
        0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
        15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00,
    ];

    byte[] Handle(Session session, byte type, byte[] data)
    {
        var reply = new Reply();
        switch (type)
        {
            case 0x10: // LOGIN7: any login is accepted
                // The database is always reported as Hospital and the packet size as 4096,
                // whatever the login asked for, whereas SQL Server uses the requested database and
                // negotiates the packet size.
                reply.EnvChange(1, Reply.BVarChar("Hospital"), Reply.BVarChar("master"));
                reply.EnvChange(7, [5, .. Reply.Collation], [0]);
                reply.EnvChange(4, Reply.BVarChar(PacketSize.ToString()), Reply.BVarChar(PacketSize.ToString()));
                reply.LoginAck();
                reply.Done(0, 0xFD);
                return reply.ToArray();
            case 0x06: // attention: nothing runs in the background, so just acknowledge it
                reply.Done(0x20, 0xFD);
                return reply.ToArray();
        }
        var r = new PayloadReader(data);
        r.Skip((int)r.U32() - 4); // ALL_HEADERS
        lock (gate)
        {
            while (txOwner != null && txOwner != session) Monitor.Wait(gate);
            try
            {
                switch (type)
                {
                    case 0x01:
                        engine.RunBatch(Encoding.Unicode.GetString(data, r.Position, data.Length - r.Position), session, reply);
                        reply.EndBatch();
                        break;
                    case 0x03:
                        reply.InProc = true;
                        Rpc(session, r, reply);
                        reply.Done(0, 0xFE);
                        break;
                    case 0x0E:
                        TransactionRequest(session, r.U16(), reply);
                        reply.Done(0, 0xFD);
                        break;
                    default:
                        throw new SqlError(102, $"The stand-in does not handle TDS messages of type {type}.");
                }
            }
            catch (Exception e)
            {
                reply.Error(e is SqlError error ? error.Number : 102, e.Message);
                reply.Done(0x02, reply.InProc ? (byte)0xFE : (byte)0xFD);
            }
        }
        return reply.ToArray();
    }

    void Rpc(Session session, PayloadReader r, Reply reply)
    {
        int nameLength = r.U16();
        // Of the well-known procedure IDs only 10, sp_executesql, is recognised and any other ID
        // becomes the name "?", whereas SQL Server accepts the whole set, such as sp_prepare and
        // sp_execute.
        string name = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Chars(nameLength);
        r.U16(); // option flags
        var args = new List<RpcArg>();
        while (r.Position < r.Length && r.Peek() < 0x80) args.Add(r.Param());
        if (name == "sp_executesql")
        {
            if (args.Count == 0) throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            engine.ExecuteSql((string)args[0].Value, args.Count > 1 ? (string)args[1].Value : "", args.Skip(2), session, reply);
            // The return status is always 0, even for a procedure that runs RETURN with another
            // value, which SQL Server would pass back.
            reply.ReturnStatus(0);
            return;
        }
        var outputs = engine.CallProcedure(name, args, session, reply);
        reply.ReturnStatus(0);
        for (int i = 0; i < args.Count; i++)
            if (args[i].Output) reply.ReturnValue(i, args[i].Name, args[i].Kind, outputs[i]);
    }

    void TransactionRequest(Session session, int request, Reply reply)
    {
        byte[] descriptor = [8, .. BitConverter.GetBytes((long)session.Id)];
        switch (request)
        {
            case 5: // TM_BEGIN_XACT
                if (txOwner == session) throw new SqlError(266, "A transaction is already open on this connection.");
                engine.Transaction("BEGIN");
                txOwner = session;
                reply.EnvChange(8, descriptor, [0]);
                break;
            case 7: // TM_COMMIT_XACT
            case 8: // TM_ROLLBACK_XACT
                if (txOwner != session) throw new SqlError(3902, $"The {(request == 7 ? "COMMIT" : "ROLLBACK")} TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                EndTransaction(session, request == 7);
                reply.EnvChange((byte)(request == 7 ? 9 : 10), [0], descriptor);
                break;
            default:
                throw new SqlError(102, $"The stand-in does not handle transaction requests of type {request}.");
        }
    }

    void EndTransaction(Session session, bool commit)
    {
        if (txOwner != session) return;
        txOwner = null;
        Monitor.PulseAll(gate);
        engine.Transaction(commit ? "COMMIT" : "ROLLBACK");
    }
}

public sealed class Session
{
    static int lastId;
    public readonly int Id = Interlocked.Increment(ref lastId);
    public bool NoCount;
    public long? Identity;
}

public sealed class SqlError(int number, string message) : Exception(message)
{
    public int Number { get; } = number;
}

/// <summary>How a value goes over the wire: the column and output parameter types the stand-in sends.</summary>
public enum Kind { Int, BigInt, Float, Text, DateTime, Decimal }

public sealed record RpcArg(string Name, object Value, bool IsDefault, bool Output, Kind Kind);

/// <summary>Reads the little-endian fields of a client message.</summary>
sealed class PayloadReader(byte[] data)
{
    public int Position;
    public int Length => data.Length;
    public byte Peek() => data[Position];
    public byte U8() => data[Position++];
    public int U16() { Position += 2; return BitConverter.ToUInt16(data, Position - 2); }
    public uint U32() { Position += 4; return BitConverter.ToUInt32(data, Position - 4); }
    public byte[] Bytes(int n) { Position += n; return data[(Position - n)..Position]; }
    public void Skip(int n) => Position += n;
    public string Chars(int n) => Encoding.Unicode.GetString(Bytes(2 * n));

    // One RPC parameter: name, status flags, TYPE_INFO and value (MS-TDS 2.2.6.6).
    public RpcArg Param()
    {
        string name = Chars(U8());
        byte status = U8();
        byte type = U8();
        object value;
        Kind kind;
        switch (type)
        {
            case 0x26: // INTN
            case 0x68: // BITN
            {
                U8();
                int n = U8();
                value = n switch { 0 => null, 1 => (long)U8(), 2 => (long)BitConverter.ToInt16(Bytes(2)), 4 => (long)BitConverter.ToInt32(Bytes(4)), _ => BitConverter.ToInt64(Bytes(8)) };
                kind = type == 0x26 && n == 8 ? Kind.BigInt : Kind.Int;
                break;
            }
            case 0x6D: // FLTN
            {
                U8();
                int n = U8();
                value = n switch { 0 => null, 4 => (double)BitConverter.ToSingle(Bytes(4)), _ => BitConverter.ToDouble(Bytes(8)) };
                kind = Kind.Float;
                break;
            }
            case 0x6A: // DECIMALN
            case 0x6C: // NUMERICN
            {
                U8(); U8();
                byte scale = U8();
                int n = U8();
                if (n == 0) value = null;
                else
                {
                    bool negative = U8() == 0;
                    var m = new byte[16];
                    Bytes(n - 1).CopyTo(m, 0);
                    var d = new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), negative, scale);
                    // A decimal parameter becomes a long when it is whole and a double otherwise,
                    // and it is marked Float, so a fraction loses its exact decimal value, unlike
                    // SQL Server, which keeps it.
                    value = d == decimal.Truncate(d) ? (object)(long)d : (double)d;
                }
                kind = Kind.Float;
                break;
            }
            case 0x6F: // DATETIMN
            {
                U8();
                int n = U8();
                value = n == 0 ? null : Engine.FormatDateTime(n == 4
                    ? new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16())
                    : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(Bytes(4))).AddMilliseconds(Math.Round(U32() * 10 / 3.0)));
                kind = Kind.DateTime;
                break;
            }
            case 0xE7: // NVARCHAR
            case 0xEF: // NCHAR
            case 0xA7: // VARCHAR
            case 0xAF: // CHAR
            {
                int max = U16();
                Skip(5); // collation
                byte[] bytes = max == 0xFFFF ? Plp() : ShortLengthBytes();
                value = bytes == null ? null : type >= 0xE7 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
                kind = Kind.Text;
                break;
            }
            case 0x63: // NTEXT, which SqlClient uses for a long sp_executesql statement
            {
                Skip(4 + 5); // maximum length, collation
                int n = (int)U32();
                value = n == -1 ? null : Encoding.Unicode.GetString(Bytes(n));
                kind = Kind.Text;
                break;
            }
            default:
                throw new SqlError(8016, $"The stand-in does not handle parameters of TDS type 0x{type:X2} ({name}).");
        }
        return new RpcArg(name, value, (status & 0x02) != 0, (status & 0x01) != 0, kind);
    }

    byte[] ShortLengthBytes()
    {
        int n = U16();
        return n == 0xFFFF ? null : Bytes(n);
    }

    byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(Bytes(8));
        if (total == ulong.MaxValue) return null;
        var result = new MemoryStream();
        for (uint chunk = U32(); chunk != 0; chunk = U32()) result.Write(Bytes((int)chunk));
        return result.ToArray();
    }
}

/// <summary>The token stream of one reply (MS-TDS 2.2.7).</summary>
public sealed class Reply
{
    // Latin1_General_CI_AS
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly MemoryStream ms = new();
    readonly BinaryWriter w;
    long lastDone = -1;

    /// <summary>Inside an RPC, statements end with DONEINPROC and the call with DONEPROC.</summary>
    public bool InProc;

    public Reply() => w = new BinaryWriter(ms, Encoding.Unicode);

    public byte[] ToArray() => ms.ToArray();

    public static byte[] BVarChar(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];

    void BVarCharField(string s) => w.Write(BVarChar(s));

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    public void LoginAck()
    {
        byte[] program = BVarChar("Microsoft SQL Server");
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + program.Length + 4));
        w.Write((byte)1);
        w.Write([0x74, 0x00, 0x00, 0x04, .. program, 15, 0, 0x07, 0xD0]);
    }

    public void Done(ushort status, byte token, long rows = 0)
    {
        w.Write(token);
        if (token != 0xFE) lastDone = ms.Position;
        w.Write(status);
        w.Write((ushort)0);
        w.Write(rows);
    }

    /// <summary>The DONE of one statement: more follows, with a row count where one is due.</summary>
    public void StatementDone(bool count, long rows) =>
        Done((ushort)(0x01 | (count ? 0x10 : 0)), InProc ? (byte)0xFF : (byte)0xFD, rows);

    /// <summary>Ends a SQL batch: its last DONE becomes the final one.</summary>
    public void EndBatch()
    {
        if (lastDone < 0) Done(0, 0xFD);
        else ms.GetBuffer()[lastDone] &= 0xFE; // clear DONE_MORE in the status's low byte
    }

    public void Error(int number, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message);
        byte[] server = BVarChar("STUB"), proc = BVarChar("");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + proc.Length + 4));
        // State, class and line number are fixed at 1, 16 and 1 for every error, and the server
        // name is STUB, whereas SQL Server reports each error's own severity, state and line.
        w.Write(number);
        w.Write((byte)1);  // state
        w.Write((byte)16); // class: a user error, the connection stays usable
        w.Write((ushort)message.Length);
        w.Write(text);
        w.Write(server);
        w.Write(proc);
        w.Write(1); // line number
    }

    public void ReturnStatus(int value)
    {
        w.Write((byte)0x79);
        w.Write(value);
    }

    public void ReturnValue(int ordinal, string name, Kind kind, object value)
    {
        w.Write((byte)0xAC);
        w.Write((ushort)ordinal);
        BVarCharField(name);
        w.Write((byte)0x01); // output parameter
        w.Write(0);          // user type
        w.Write((ushort)0x0001); // flags: nullable
        TypeInfo(kind);
        Value(kind, value);
    }

    public void Columns(IReadOnlyList<string> names, IReadOnlyList<Kind> kinds)
    {
        w.Write((byte)0x81);
        w.Write((ushort)names.Count);
        for (int i = 0; i < names.Count; i++)
        {
            w.Write(0);              // user type
            w.Write((ushort)0x0001); // flags: nullable
            TypeInfo(kinds[i]);
            BVarCharField(names[i]);
        }
    }

    public void Row(object[] values, IReadOnlyList<Kind> kinds)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < values.Length; i++) Value(kinds[i], values[i]);
    }

    void TypeInfo(Kind kind)
    {
        switch (kind)
        {
            case Kind.Int: w.Write(new byte[] { 0x26, 4 }); break;
            case Kind.BigInt: w.Write(new byte[] { 0x26, 8 }); break;
            case Kind.Float: w.Write(new byte[] { 0x6D, 8 }); break;
            case Kind.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
            // Every Decimal column goes out as decimal(38,0) with only 64 bits of magnitude, so
            // fractions and larger values are not carried as SQL Server would carry them.
            case Kind.Decimal: w.Write(new byte[] { 0x6A, 17, 38, 0 }); break; // decimal(38,0)
            default: w.Write([0xE7, 0xFF, 0xFF, .. Collation]); break; // nvarchar(max)
        }
    }

    void Value(Kind kind, object value)
    {
        if (value == null)
        {
            if (kind == Kind.Text) w.Write(ulong.MaxValue); else w.Write((byte)0);
            return;
        }
        switch (kind)
        {
            case Kind.Int: w.Write((byte)4); w.Write(Convert.ToInt32(value)); break;
            case Kind.BigInt: w.Write((byte)8); w.Write(Convert.ToInt64(value)); break;
            case Kind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(value)); break;
            case Kind.Decimal:
                long whole = Convert.ToInt64(value);
                w.Write((byte)17);
                w.Write((byte)(whole < 0 ? 0 : 1)); // sign, 1 for positive
                w.Write((ulong)Math.Abs(whole));
                w.Write(0UL);
                break;
            case Kind.DateTime:
                var d = Engine.ParseDateTime(value);
                w.Write((byte)8);
                w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                w.Write((uint)Math.Min(25919999, Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3)));
                break;
            default:
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                w.Write((ulong)text.Length);
                if (text.Length > 0) { w.Write(text.Length); w.Write(text); }
                w.Write(0);
                break;
        }
    }
}
