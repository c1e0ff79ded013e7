// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// A SQL Server column type: its catalog figures and how TDS describes and sends its values.
    /// </summary>
    public class SqlType
    {
        #region Members
        /// <summary>SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, ignore case, kana and width; sort id 52 (code page 1252).</summary>
        public static readonly byte[] Collation = new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly Encoding AnsiEncoding = Encoding.GetEncoding(1252);

        private string name;
        private int length;
        private byte precision;
        private int scale;
        #endregion

        #region Properties
        public string Name { get { return name; } set { name = value; } }
        /// <summary>Declared characters or bytes; -1 where the type has no length.</summary>
        public int Length { get { return length; } set { length = value; } }
        public byte Precision { get { return precision; } set { precision = value; } }
        public int Scale { get { return scale; } set { scale = value; } }
        #endregion

        #region Constructors
        public SqlType(string name, int length, byte precision, int scale)
        {
            this.name = name;
            this.length = length;
            this.precision = precision;
            this.scale = scale;
        }
        #endregion

        #region Parse
        /// <summary>
        /// A declared type such as "nvarchar(40)" or "decimal(10,2)"; SQLite's INTEGER (an identity
        /// column rewritten) reads as int. Null when nothing is declared.
        /// </summary>
        public static SqlType Parse(string declared)
        {
            if (declared == null || declared.Trim().Length == 0) return null;
            Match m = Regex.Match(declared.Trim().ToLowerInvariant(), @"^(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?");
            string n = m.Groups[1].Value;
            if (n == "integer") n = "int";
            if (n == "sysname") return new SqlType("nvarchar", 128, 0, 0);
            // max becomes a length of 4000, so nvarchar(max) reads as nvarchar(4000); SQL Server
            // reports max types with a length of -1 and sets no such limit.
            int first = m.Groups[2].Success ? (m.Groups[2].Value == "max" ? 4000 : int.Parse(m.Groups[2].Value)) : -1;
            int second = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
            switch (n)
            {
                case "decimal":
                case "numeric":
                    return new SqlType(n, -1, (byte)(first < 0 ? 18 : first), second);
                case "char":
                case "varchar":
                case "nchar":
                case "nvarchar":
                case "binary":
                case "varbinary":
                    return new SqlType(n, first < 0 ? 1 : first, 0, 0);
                case "timestamp":
                    return new SqlType(n, 8, 0, 0);
                default:
                    return new SqlType(n, -1, 0, 0);
            }
        }

        /// <summary>
        /// The type of a computed value, which SQLite does not declare.
        /// </summary>
        public static SqlType FromValue(object value)
        {
            if (value is long) return (long)value > int.MaxValue || (long)value < int.MinValue ? Parse("bigint") : Parse("int");
            if (value is double) return Parse("float");
            if (value is byte[]) return Parse("varbinary(8000)");
            if (value is DateTime) return Parse("datetime");
            if (value is decimal) return Parse("decimal(38,10)");
            return Parse("nvarchar(4000)");
        }
        #endregion

        #region Catalog figures
        public bool IsCharacter
        {
            get { return name.EndsWith("char") || name.EndsWith("text"); }
        }

        /// <summary>CHARACTER_MAXIMUM_LENGTH, or null.</summary>
        public object CharacterMaximumLength
        {
            get
            {
                if (name == "text") return int.MaxValue;
                if (name == "ntext") return 1073741823;
                if (IsCharacter || name.EndsWith("binary")) return length;
                return DBNull.Value;
            }
        }

        /// <summary>NUMERIC_PRECISION (tinyint), or null.</summary>
        public object NumericPrecision
        {
            get
            {
                switch (name)
                {
                    case "tinyint": return (byte)3;
                    case "smallint": return (byte)5;
                    case "int": return (byte)10;
                    case "bigint": return (byte)19;
                    case "money": return (byte)19;
                    case "float": return (byte)53;
                    case "real": return (byte)24;
                    case "decimal":
                    case "numeric": return precision;
                    default: return DBNull.Value;
                }
            }
        }

        /// <summary>NUMERIC_SCALE (int), or null.</summary>
        public object NumericScale
        {
            get
            {
                switch (name)
                {
                    case "tinyint":
                    case "smallint":
                    case "int":
                    case "bigint": return 0;
                    case "money": return 4;
                    case "decimal":
                    case "numeric": return scale;
                    default: return DBNull.Value;
                }
            }
        }
        #endregion

        #region TDS
        private int DecimalLength
        {
            get { return precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17; }
        }

        private int FixedLength
        {
            get
            {
                switch (name)
                {
                    case "tinyint":
                    case "bit": return 1;
                    case "smallint": return 2;
                    case "int":
                    case "real": return 4;
                    default: return 8;
                }
            }
        }

        /// <summary>
        /// The fixed-length TDS type that SQL Server sends for a NOT NULL column of this type, or 0.
        /// </summary>
        private byte FixedType
        {
            get
            {
                switch (name)
                {
                    case "tinyint": return 0x30;
                    case "bit": return 0x32;
                    case "smallint": return 0x34;
                    case "int": return 0x38;
                    case "real": return 0x3B;
                    case "money": return 0x3C;
                    case "datetime": return 0x3D;
                    case "float": return 0x3E;
                    case "bigint": return 0x7F;
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// TYPE_INFO of COLMETADATA; a NOT NULL column of a fixed-length type has no length.
        /// </summary>
        public void WriteTypeInfo(BinaryWriter w, string tableName, bool allowDBNull)
        {
            if (!allowDBNull && FixedType != 0)
            {
                w.Write(FixedType);
                return;
            }
            switch (name)
            {
                case "tinyint":
                case "smallint":
                case "int":
                case "bigint": w.Write((byte)0x26); w.Write((byte)FixedLength); break;
                case "bit": w.Write((byte)0x68); w.Write((byte)1); break;
                case "float":
                case "real": w.Write((byte)0x6D); w.Write((byte)FixedLength); break;
                case "money": w.Write((byte)0x6E); w.Write((byte)8); break;
                case "datetime": w.Write((byte)0x6F); w.Write((byte)8); break;
                case "smalldatetime": w.Write((byte)0x6F); w.Write((byte)4); break;
                case "decimal":
                case "numeric":
                    w.Write((byte)(name == "decimal" ? 0x6A : 0x6C)); w.Write((byte)DecimalLength); w.Write(precision); w.Write((byte)scale); break;
                case "char":
                case "varchar": w.Write((byte)(name == "char" ? 0xAF : 0xA7)); w.Write((ushort)length); w.Write(Collation); break;
                case "nchar":
                case "nvarchar": w.Write((byte)(name == "nchar" ? 0xEF : 0xE7)); w.Write((ushort)(length * 2)); w.Write(Collation); break;
                case "binary":
                case "timestamp":
                case "varbinary": w.Write((byte)(name == "varbinary" ? 0xA5 : 0xAD)); w.Write((ushort)length); break;
                case "text":
                case "ntext":
                case "image":
                    w.Write((byte)(name == "text" ? 0x23 : name == "ntext" ? 0x63 : 0x22));
                    w.Write(int.MaxValue);
                    if (name != "image") w.Write(Collation);
                    w.Write((byte)1);
                    TdsWriter.WriteUsVarChar(w, tableName ?? string.Empty);
                    break;
                default:
                    // Types with no case here, such as uniqueidentifier, date, datetime2 or
                    // smallmoney, throw, though SQL Server sends them.
                    throw new NotSupportedException("The stand-in does not send the type " + name + ".");
            }
        }

        /// <summary>
        /// One value of a ROW token.
        /// </summary>
        public void WriteValue(BinaryWriter w, object value, bool allowDBNull)
        {
            bool isNull = value == null || value is DBNull;
            bool isFixed = !allowDBNull && FixedType != 0;
            switch (name)
            {
                case "tinyint":
                case "smallint":
                case "int":
                case "bigint":
                case "bit":
                case "float":
                case "real":
                case "money":
                case "datetime":
                    if (isNull) { w.Write((byte)0); return; }
                    if (!isFixed) w.Write((byte)FixedLength);
                    if (name == "tinyint") w.Write(Convert.ToByte(value));
                    else if (name == "smallint") w.Write(Convert.ToInt16(value));
                    else if (name == "int") w.Write(Convert.ToInt32(value));
                    else if (name == "bigint") w.Write(Convert.ToInt64(value));
                    else if (name == "bit") w.Write(Convert.ToBoolean(value) ? (byte)1 : (byte)0);
                    else if (name == "float") w.Write(Convert.ToDouble(value));
                    else if (name == "real") w.Write(Convert.ToSingle(value));
                    else if (name == "money")
                    {
                        long money = (long)Math.Round(Convert.ToDecimal(value) * 10000m);
                        w.Write((int)(money >> 32)); w.Write((uint)money);
                    }
                    else WriteDateTime(w, ToDateTime(value));
                    return;
                case "smalldatetime":
                    if (isNull) { w.Write((byte)0); return; }
                    DateTime time = ToDateTime(value);
                    w.Write((byte)4);
                    w.Write((ushort)(time.Date - new DateTime(1900, 1, 1)).TotalDays);
                    w.Write((ushort)Math.Round(time.TimeOfDay.TotalMinutes));
                    return;
                case "decimal":
                case "numeric":
                    if (isNull) { w.Write((byte)0); return; }
                    WriteDecimal(w, Convert.ToDecimal(value));
                    return;
                case "char":
                case "varchar":
                case "nchar":
                case "nvarchar":
                case "binary":
                case "timestamp":
                case "varbinary":
                    if (isNull) { w.Write((ushort)0xFFFF); return; }
                    byte[] bytes = ToBytes(value);
                    w.Write((ushort)bytes.Length); w.Write(bytes);
                    return;
                default:
                    if (isNull) { w.Write((byte)0); return; }
                    byte[] data = ToBytes(value);
                    // The text pointer and timestamp are always all zeros, where SQL Server sends
                    // ones that belong to the stored value.
                    w.Write((byte)16); w.Write(new byte[16]); w.Write(new byte[8]);
                    w.Write(data.Length); w.Write(data);
                    return;
            }
        }

        private byte[] ToBytes(object value)
        {
            if (name.EndsWith("binary") || name == "image" || name == "timestamp") return value as byte[] ?? Encoding.UTF8.GetBytes(value.ToString());
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return name.StartsWith("n") ? Encoding.Unicode.GetBytes(text) : AnsiEncoding.GetBytes(text);
        }

        private static DateTime ToDateTime(object value)
        {
            if (value is DateTime) return (DateTime)value;
            return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>Days since 1900-01-01, then three-hundredths of a second since midnight.</summary>
        private static void WriteDateTime(BinaryWriter w, DateTime value)
        {
            DateTime epoch = new DateTime(1900, 1, 1);
            w.Write((int)(value.Date - epoch).TotalDays);
            w.Write((uint)Math.Round(value.TimeOfDay.TotalMilliseconds * 0.3));
        }

        /// <summary>Sign byte, then the unscaled integer little-endian in the column's length.</summary>
        private void WriteDecimal(BinaryWriter w, decimal value)
        {
            decimal unscaled = Math.Round(Math.Abs(value), scale);
            for (int i = 0; i < scale; i++) unscaled *= 10m;
            int[] bits = decimal.GetBits(decimal.Truncate(unscaled));
            byte[] magnitude = new byte[16];
            for (int i = 0; i < 3; i++) BitConverter.GetBytes(bits[i]).CopyTo(magnitude, i * 4);
            w.Write((byte)DecimalLength);
            w.Write(value < 0 ? (byte)0 : (byte)1);
            w.Write(magnitude, 0, DecimalLength - 1);
        }
        #endregion
    }
}
