// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// Writes the tokens of a TDS 7.4 server response into a buffer.
    /// </summary>
    public class TdsWriter
    {
        #region Constants
        private const ushort DoneMore = 0x0001;
        private const ushort DoneError = 0x0002;
        private const ushort DoneCount = 0x0010;
        #endregion

        #region Members
        private MemoryStream buffer = new MemoryStream();
        private BinaryWriter w;
        #endregion

        public TdsWriter()
        {
            w = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray()
        {
            w.Flush();
            return buffer.ToArray();
        }

        #region Strings
        public static void WriteBVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        public static void WriteUsVarChar(BinaryWriter w, string text)
        {
            w.Write((ushort)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }
        #endregion

        #region Login
        /// <summary>
        /// ENVCHANGE database, collation and packet size, LOGINACK for TDS 7.4, DONE.
        /// </summary>
        public void WriteLoginAck(string database, int packetSize)
        {
            // The old database is given as master every time, whereas SQL Server reports the
            // database that the session was actually in.
            WriteEnvChange(1, database, "master");
            byte[] collation = SqlType.Collation;
            w.Write((byte)0xE3); w.Write((ushort)(3 + collation.Length)); w.Write((byte)7);
            w.Write((byte)collation.Length); w.Write(collation); w.Write((byte)0);
            WriteEnvChange(4, packetSize.ToString(), packetSize.ToString());

            string program = "Microsoft SQL Server";
            w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteBVarChar(w, program);
            w.Write(new byte[] { 9, 0, 0, 0 });
            WriteDone(0xFD, 0, 0);
        }

        private void WriteEnvChange(byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + newValue.Length * 2 + oldValue.Length * 2)); w.Write(type);
            WriteBVarChar(w, newValue);
            WriteBVarChar(w, oldValue);
        }
        #endregion

        #region Results
        /// <summary>
        /// The results of one batch or call; a procedure's end with RETURNSTATUS and DONEPROC.
        /// </summary>
        public void WriteResults(List<ResultSet> results, bool isProcedure)
        {
            for (int i = 0; i < results.Count; i++)
            {
                ResultSet result = results[i];
                if (result.Columns.Count > 0)
                {
                    WriteColumnMetadata(result.Columns);
                    foreach (object[] row in result.Rows)
                    {
                        w.Write((byte)0xD1);
                        for (int c = 0; c < row.Length; c++) result.Columns[c].Type.WriteValue(w, row[c], result.Columns[c].AllowDBNull);
                    }
                }
                bool last = i == results.Count - 1 && !isProcedure;
                int count = result.Columns.Count > 0 ? result.Rows.Count : result.RowsAffected;
                WriteDone(isProcedure ? (byte)0xFF : (byte)0xFD,
                    (ushort)((last ? 0 : DoneMore) | (count >= 0 ? DoneCount : 0)), count < 0 ? 0 : count);
            }
            if (isProcedure)
            {
                // RETURNSTATUS is written as 0 every time, whereas SQL Server sends the value that
                // the procedure returned.
                w.Write((byte)0x79); w.Write(0);
                WriteDone(0xFE, 0, 0);
            }
            else if (results.Count == 0) WriteDone(0xFD, 0, 0);
        }

        private void WriteColumnMetadata(List<ResultColumn> columns)
        {
            w.Write((byte)0x81);
            w.Write((ushort)columns.Count);
            foreach (ResultColumn column in columns)
            {
                w.Write(0);
                ushort flags = 0;
                if (column.AllowDBNull) flags |= 0x0001;
                if (column.IsUpdatable) flags |= 0x0008;
                if (column.IsIdentity) flags |= 0x0010;
                if (!column.IsUpdatable && column.TableName == null) flags |= 0x0020;
                w.Write(flags);
                column.Type.WriteTypeInfo(w, column.TableName, column.AllowDBNull);
                WriteBVarChar(w, column.Name);
            }
        }

        private void WriteDone(byte token, ushort status, int count)
        {
            w.Write(token); w.Write(status); w.Write((ushort)0xC1); w.Write((long)count);
        }

        /// <summary>
        /// ERROR with the engine's message, then a DONE that marks the error.
        /// </summary>
        public void WriteError(int number, string message)
        {
            string server = "SqlServerStandIn";
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            w.Write(number); w.Write((byte)1); w.Write((byte)16);
            WriteUsVarChar(w, message);
            WriteBVarChar(w, server);
            WriteBVarChar(w, string.Empty);
            w.Write(1);
            WriteDone(0xFD, DoneError, 0);
        }

        public void WriteAttentionDone()
        {
            WriteDone(0xFD, 0x0020, 0);
        }
        #endregion
    }
}
