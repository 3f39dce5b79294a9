// Stand-in for Microsoft SQL Server, which can't be had here: a small TDS server on 127.0.0.1 that
// hands every statement to one SQLite database (Mono.Data.Sqlite). Sign-in is not rebuilt: any
// login is accepted, and encryption is not supported.
// Start: SqlServer.exe <port> <database file or :memory:> [script.sql ...]
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public class TdsServer
    {
        const byte INTN = 0x26, FLTN = 0x6D, NVARCHAR = 0xE7, DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly SqliteConnection Db;
        readonly TcpListener Listener;

        public int Port { get { return ((IPEndPoint)Listener.LocalEndpoint).Port; } }

        public static void Main(string[] args)
        {
            var server = new TdsServer(int.Parse(args[0]), args[1]);
            foreach (var script in args.Skip(2)) server.Run(File.ReadAllText(script));
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on 127.0.0.1 (port 0: a free one). sysobjects is a view of SQLite's own catalog.</summary>
        public TdsServer(int port, string database)
        {
            Db = new SqliteConnection("Data Source=" + database);
            Db.Open();
            // Unlike SQL Server's sysobjects, which lists objects of every kind, this view holds
            // only the SQLite database's own tables, each reported as type 'U' with status 1.
            Run("CREATE TEMP VIEW sysobjects AS SELECT name, 'U' AS type, 1 AS status FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'");
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            new Thread(() => { while (true) Serve(Listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
        }

        public void Run(string sql)
        {
            // Every client shares this one SQLite connection, and the lock runs their statements
            // one at a time, whereas SQL Server gives each connection its own session.
            lock (Db) using (var command = new SqliteCommand(Sqlite(sql), Db)) command.ExecuteNonQuery();
        }

        /// <summary>T-SQL bracket names become SQLite quoted names; text in quotes is left alone.</summary>
        static string Sqlite(string sql)
        {
            // Only bracketed names are translated; any other T-SQL syntax reaches SQLite as
            // written.
            return Regex.Replace(sql, @"'(?:[^']|'')*'|\[((?:[^\]]|\]\])*)\]", m => m.Value[0] == '\'' ? m.Value
                : "\"" + m.Groups[1].Value.Replace("]]", "]").Replace("\"", "\"\"") + "\"");
        }

        void Serve(TcpClient client)
        {
            new Thread(() =>
            {
                using (client)
                {
                    var stream = client.GetStream();
                    int type;
                    byte[] message;
                    while ((message = Receive(stream, out type)) != null)
                    {
                        var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                        if (type == 0x12) reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
                        else if (type == 0x10) Login(reply);
                        else if (type == 0x01) Execute(reply, Encoding.Unicode.GetString(message, BitConverter.ToInt32(message, 0), message.Length - BitConverter.ToInt32(message, 0)), null);
                        else if (type == 0x03) Rpc(reply, message);
                        else Done(reply, DONE, 0x20, 0, 0);
                        Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
                    }
                }
            }) { IsBackground = true }.Start();
        }

        static byte[] Receive(Stream stream, out int type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadAll(stream, header)) return null;
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadAll(stream, body)) return null;
                message.Write(body, 0, body.Length);
                type = header[0];
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        static bool ReadAll(Stream stream, byte[] buffer)
        {
            try
            {
                for (int done = 0, n; done < buffer.Length; done += n)
                    if ((n = stream.Read(buffer, done, buffer.Length - done)) <= 0) return false;
                return true;
            }
            catch (IOException) { return false; }
        }

        /// <summary>Sends a reply as tabular-result packets of at most 4096 bytes.</summary>
        static void Send(Stream stream, byte[] data)
        {
            for (int at = 0, id = 1, n; at < data.Length; at += n, id++)
            {
                n = Math.Min(4088, data.Length - at);
                stream.Write(new byte[] { 4, (byte)(at + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id, 0 }, 0, 8);
                stream.Write(data, at, n);
            }
        }

        static void Token(BinaryWriter w, byte type, Action<BinaryWriter> body)
        {
            var content = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            body(content);
            w.Write(type);
            w.Write((ushort)content.BaseStream.Length);
            w.Write(((MemoryStream)content.BaseStream).ToArray());
        }

        static void BVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        static void Done(BinaryWriter w, byte token, int status, int command, long count)
        {
            w.Write(token);
            w.Write((ushort)status);
            w.Write((ushort)command);
            w.Write(count);
        }

        static void Login(BinaryWriter w)
        {
            Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
            Token(w, 0xAD, b => { b.Write(new byte[] { 1, 0x74, 0, 0, 4 }); BVarChar(b, "SqlServer"); b.Write(new byte[] { 11, 0, 0, 0 }); });
            Done(w, DONE, 0, 0, 0);
        }

        /// <summary>sp_executesql: the statement, its parameter list, then the named parameters.</summary>
        void Rpc(BinaryWriter w, byte[] m)
        {
            int p = BitConverter.ToInt32(m, 0);
            int nameLength = BitConverter.ToUInt16(m, p);
            // The procedure's name or ID is skipped, so every RPC is run as sp_executesql,
            // whichever procedure the client called.
            p += 2 + (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2;
            string sql = null;
            var parameters = new List<SqliteParameter>();
            while (p < m.Length)
            {
                string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
                p += 1 + m[p] * 2 + 1;
                object value = Value(m, ref p);
                if (sql == null) sql = (string)value;
                else if (name.StartsWith("@")) parameters.Add(new SqliteParameter(name, value));
            }
            Execute(w, sql, parameters);
            w.Write((byte)0x79);
            w.Write(0);
            Done(w, DONEPROC, 0, 0, 0);
        }

        static object Value(byte[] m, ref int p)
        {
            byte type = m[p++];
            if (type == NVARCHAR || type == 0xEF)
            {
                p += 2 + Collation.Length;
                int length = BitConverter.ToUInt16(m, p);
                p += 2;
                if (length == 0xFFFF) return DBNull.Value;
                p += length;
                return Encoding.Unicode.GetString(m, p - length, length);
            }
            // Any parameter type other than these few raises NotSupportedException, where SQL
            // Server accepts many more.
            if (type != INTN && type != FLTN && type != 0x68) throw new NotSupportedException("TDS type " + type);
            int size = m[++p];
            p += 1 + size;
            if (size == 0) return DBNull.Value;
            if (type == FLTN) return size == 4 ? BitConverter.ToSingle(m, p - 4) : BitConverter.ToDouble(m, p - 8);
            return size == 8 ? BitConverter.ToInt64(m, p - 8) : size == 4 ? BitConverter.ToInt32(m, p - 4) : size == 2 ? BitConverter.ToInt16(m, p - 2) : m[p - 1];
        }

        static byte TypeOf(string declared)
        {
            declared = declared.ToUpperInvariant();
            return declared.Contains("INT") ? INTN : Regex.IsMatch(declared, "REAL|FLOA|DOUB") ? FLTN : NVARCHAR;
        }

        /// <summary>Runs a batch; SET FMTONLY ON answers with column metadata only, and
        /// SET NO_BROWSETABLE ON adds the base tables and key columns (TABNAME, COLINFO).</summary>
        void Execute(BinaryWriter w, string sql, List<SqliteParameter> parameters)
        {
            bool fmtOnly = false, browse = false;
            // Only FMTONLY and NO_BROWSETABLE take effect, and only for this batch. Every other
            // SET statement is dropped, and neither option persists for the session as it does in
            // SQL Server.
            sql = Regex.Replace(sql, @"\bSET\s+(\w+)\s+(ON|OFF)\s*;?", s =>
            {
                bool on = s.Groups[2].Value.ToUpperInvariant() == "ON";
                fmtOnly |= on && s.Groups[1].Value.ToUpperInvariant() == "FMTONLY";
                browse |= on && s.Groups[1].Value.ToUpperInvariant() == "NO_BROWSETABLE";
                return " ";
            }, RegexOptions.IgnoreCase);
            byte done = parameters == null ? DONE : DONEINPROC;
            lock (Db) try
            {
                using (var command = new SqliteCommand(Sqlite(sql), Db))
                {
                    if (parameters != null) command.Parameters.AddRange(parameters.ToArray());
                    using (var reader = command.ExecuteReader(fmtOnly ? CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo : CommandBehavior.Default))
                    {
                        do
                        {
                            if (reader.FieldCount == 0) continue;
                            var types = Columns(w, reader, browse);
                            long rows = 0;
                            for (; !fmtOnly && reader.Read(); rows++)
                            {
                                w.Write((byte)0xD1);
                                for (int i = 0; i < types.Length; i++) Write(w, types[i], reader.GetValue(i));
                            }
                            Done(w, done, 0x11, 0xC1, rows);
                        } while (reader.NextResult());
                        Done(w, done, reader.RecordsAffected < 0 ? 0 : 0x10, 0, Math.Max(reader.RecordsAffected, 0));
                    }
                }
            }
            catch (SqliteException e)
            {
                // Every SQLite error is reported as message 50000 at severity 16, not with SQL
                // Server's own error number for that failure.
                Token(w, 0xAA, b => { b.Write(50000); b.Write((byte)1); b.Write((byte)16); b.Write((ushort)e.Message.Length); b.Write(Encoding.Unicode.GetBytes(e.Message)); BVarChar(b, "SqlServer"); BVarChar(b, ""); b.Write(1); });
                Done(w, done, 0x02, 0, 0);
            }
        }

        static byte[] Columns(BinaryWriter w, SqliteDataReader reader, bool browse)
        {
            var types = new byte[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                // Column types come from SQLite's declared type names. A name containing INT
                // becomes an 8-byte integer, REAL, FLOA or DOUB becomes an 8-byte float, and
                // anything else becomes nvarchar(4000), not the exact type SQL Server would
                // report.
                types[i] = TypeOf(reader.GetDataTypeName(i) ?? "");
                w.Write(0);
                w.Write((ushort)0x09); // nullable, updatable
                w.Write(types[i]);
                if (types[i] == NVARCHAR) { w.Write((ushort)8000); w.Write(Collation); }
                else w.Write((byte)8);
                BVarChar(w, reader.GetName(i));
            }
            if (!browse) return types;
            var schema = reader.GetSchemaTable().Rows.Cast<DataRow>().ToList();
            var tables = schema.Select(c => c["BaseTableName"] as string ?? "").Where(t => t != "").Distinct().ToList();
            Token(w, 0xA4, b => tables.ForEach(t => { b.Write((byte)1); b.Write((ushort)t.Length); b.Write(Encoding.Unicode.GetBytes(t)); }));
            Token(w, 0xA5, b =>
            {
                for (int i = 0; i < schema.Count; i++)
                {
                    int table = tables.IndexOf(schema[i]["BaseTableName"] as string ?? "") + 1;
                    string column = schema[i]["BaseColumnName"] as string ?? "";
                    bool renamed = table > 0 && column != reader.GetName(i);
                    b.Write((byte)(i + 1));
                    b.Write((byte)table);
                    b.Write((byte)((table == 0 ? 0x04 : 0) | (true.Equals(schema[i]["IsKey"]) ? 0x08 : 0) | (renamed ? 0x20 : 0)));
                    if (renamed) BVarChar(b, column);
                }
            });
            return types;
        }

        static void Write(BinaryWriter w, byte type, object value)
        {
            if (type == NVARCHAR)
            {
                var text = value is DBNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                w.Write((ushort)(text == null ? 0xFFFF : text.Length));
                if (text != null) w.Write(text);
            }
            else if (value is DBNull) w.Write((byte)0);
            else
            {
                w.Write((byte)8);
                if (type == INTN) w.Write(Convert.ToInt64(value));
                else w.Write(Convert.ToDouble(value));
            }
        }
    }
}
