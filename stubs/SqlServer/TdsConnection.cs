// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// One client session: PRELOGIN, LOGIN7, then SQL batches and RPC calls until the client
    /// closes.
    /// </summary>
    public class TdsConnection
    {
        #region Constants
        private const int PacketSize = 4096;
        #endregion

        #region Members
        private TcpClient client;
        private NetworkStream stream;
        private SqlEngine engine;
        /// <summary>SET FMTONLY, which is session state.</summary>
        private bool fmtOnly;
        #endregion

        public TdsConnection(TcpClient client, SqlEngine engine)
        {
            this.client = client;
            this.engine = engine;
        }

        public void Run()
        {
            try
            {
                stream = client.GetStream();
                byte type;
                byte[] message;
                while (ReadMessage(out type, out message))
                {
                    TdsWriter writer = new TdsWriter();
                    switch (type)
                    {
                        case 0x12: Send(PreLoginResponse()); continue;
                        // The LOGIN7 message is not read here. Any login is accepted and answered
                        // with the engine's database and a fixed packet size of 4096. SQL Server,
                        // by contrast, checks the credentials and uses the packet size that the
                        // client asks for.
                        case 0x10: writer.WriteLoginAck(engine.DatabaseName, PacketSize); break;
                        case 0x01: Execute(writer, false, message); break;
                        case 0x03: Execute(writer, true, message); break;
                        case 0x06: writer.WriteAttentionDone(); break;
                        default: writer.WriteError(50000, "The stand-in does not take TDS packets of type " + type + "."); break;
                    }
                    Send(writer.ToArray());
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
            finally
            {
                client.Close();
            }
        }

        #region Requests
        private void Execute(TdsWriter writer, bool isRpc, byte[] message)
        {
            try
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
                // The ALL_HEADERS block is skipped without being read, so its transaction
                // descriptor is ignored. SQL Server runs the request within the transaction that
                // the descriptor names.
                reader.ReadBytes(reader.ReadInt32() - 4);
                if (!isRpc)
                {
                    string batch = Encoding.Unicode.GetString(reader.ReadBytes((int)(message.Length - reader.BaseStream.Position)));
                    writer.WriteResults(engine.Execute(batch, null, ref fmtOnly), false);
                    return;
                }

                ushort nameLength = reader.ReadUInt16();
                string procedure = nameLength == 0xFFFF ? "#" + reader.ReadUInt16() : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
                reader.ReadUInt16();
                List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
                while (reader.BaseStream.Position < message.Length)
                {
                    string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
                    reader.ReadByte();
                    parameters.Add(new KeyValuePair<string, object>(name, ReadParameterValue(reader)));
                }

                if (procedure == "#10" || procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    Dictionary<string, object> bound = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 2; i < parameters.Count; i++) bound[parameters[i].Key] = parameters[i].Value;
                    writer.WriteResults(engine.Execute((string)parameters[0].Value, bound, ref fmtOnly), true);
                }
                else
                {
                    writer.WriteResults(engine.ExecuteProcedure(procedure, parameters, fmtOnly), true);
                }
            }
            catch (Exception e)
            {
                // Every failure is reported as error 50000 with the exception's message. SQL
                // Server instead sends the error's own number, state and severity.
                writer.WriteError(50000, e.Message);
            }
        }

        /// <summary>
        /// TYPE_INFO and value of one RPC parameter, for the types that SqlClient sends for strings,
        /// numbers, dates, binaries and DBNull.
        /// </summary>
        private static object ReadParameterValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0xE7:
                case 0xEF:
                case 0xA7:
                case 0xAF:
                case 0xA5:
                case 0xAD:
                    {
                        ushort maxLength = r.ReadUInt16();
                        bool isText = type != 0xA5 && type != 0xAD;
                        if (isText) r.ReadBytes(5);
                        byte[] data;
                        if (maxLength == 0xFFFF)
                        {
                            if (r.ReadUInt64() == ulong.MaxValue) return DBNull.Value;
                            MemoryStream plp = new MemoryStream();
                            for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32()) plp.Write(r.ReadBytes(chunk), 0, chunk);
                            data = plp.ToArray();
                        }
                        else
                        {
                            ushort length = r.ReadUInt16();
                            if (length == 0xFFFF) return DBNull.Value;
                            data = r.ReadBytes(length);
                        }
                        if (!isText) return data;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : SqlType.AnsiEncoding.GetString(data);
                    }
                case 0x63:
                case 0x23:
                    {
                        r.ReadInt32();
                        r.ReadBytes(5);
                        int length = r.ReadInt32();
                        if (length < 0) return DBNull.Value;
                        byte[] data = r.ReadBytes(length);
                        return type == 0x63 ? Encoding.Unicode.GetString(data) : SqlType.AnsiEncoding.GetString(data);
                    }
                case 0x26:
                case 0x68:
                case 0x6D:
                case 0x6E:
                case 0x6F:
                    {
                        r.ReadByte();
                        byte length = r.ReadByte();
                        if (length == 0) return DBNull.Value;
                        if (type == 0x68) return r.ReadByte() != 0;
                        if (type == 0x6D) return length == 4 ? (double)r.ReadSingle() : r.ReadDouble();
                        if (type == 0x6E) return length == 4 ? r.ReadInt32() / 10000m : ((long)r.ReadInt32() << 32 | r.ReadUInt32()) / 10000m;
                        if (type == 0x6F)
                        {
                            int days = length == 4 ? r.ReadUInt16() : r.ReadInt32();
                            long time = length == 4 ? r.ReadUInt16() * 60000L : (long)Math.Round(r.ReadUInt32() / 0.3);
                            return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(time);
                        }
                        return length == 1 ? r.ReadByte() : length == 2 ? r.ReadInt16() : length == 4 ? (long)r.ReadInt32() : r.ReadInt64();
                    }
                case 0x6A:
                case 0x6C:
                    {
                        r.ReadByte();
                        r.ReadByte();
                        byte scale = r.ReadByte();
                        byte length = r.ReadByte();
                        if (length == 0) return DBNull.Value;
                        bool positive = r.ReadByte() == 1;
                        byte[] magnitude = new byte[16];
                        r.ReadBytes(length - 1).CopyTo(magnitude, 0);
                        decimal value = new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), !positive, scale);
                        return value;
                    }
                default:
                    // Only the TYPE_INFO codes above are read. Any other type, such as
                    // uniqueidentifier or the newer date and time types, fails the whole call here
                    // with error 50000, while SQL Server accepts them.
                    throw new NotSupportedException("The stand-in does not take RPC parameters of TDS type 0x" + type.ToString("X2") + ".");
            }
        }
        #endregion

        #region Packets
        private bool ReadMessage(out byte type, out byte[] message)
        {
            MemoryStream payload = new MemoryStream();
            type = 0;
            message = null;
            byte status = 0;
            while ((status & 0x01) == 0)
            {
                byte[] header = ReadExactly(8);
                if (header == null) return false;
                type = header[0];
                status = header[1];
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(length - 8);
                if (body == null) return false;
                payload.Write(body, 0, body.Length);
            }
            message = payload.ToArray();
            return true;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return data;
        }

        /// <summary>
        /// Splits a response into packets of type 4, the last one marked end of message.
        /// </summary>
        private void Send(byte[] data)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + size >= data.Length;
                int length = size + 8;
                byte[] header = new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0x33, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(data, offset, size);
                offset += size;
            } while (offset < data.Length);
            stream.Flush();
        }

        /// <summary>
        /// VERSION, ENCRYPTION (not supported), INSTOPT and MARS.
        /// </summary>
        private static byte[] PreLoginResponse()
        {
            byte[] options = new byte[] { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF };
            byte[] data = new byte[] { 9, 0, 0, 0, 0, 0, 0x02, 0x00, 0x00 };
            byte[] response = new byte[options.Length + data.Length];
            options.CopyTo(response, 0);
            data.CopyTo(response, options.Length);
            return response;
        }
        #endregion
    }
}
