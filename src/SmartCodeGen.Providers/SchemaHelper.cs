using System;
using System.Data;

namespace SmartCodeGen.Providers
{
	/// <summary>
	/// Static helpers that turn schema objects into names, types and default-value snippets for
	/// generated classes.
	/// </summary>
	public class SchemaHelper
	{
		/// <summary>
		/// Get input a Columnschema and return output of a property name 
		/// </summary>
		/// <param name="cschema"></param>
		/// <returns></returns>
		public static string GetPropertyName(ColumnSchema cschema)
		{
			// Returns the column name unchanged; no casing or character changes are applied.
			return cschema.Name;
		}

		/// <summary>
		/// Get input a Columnschema and return output of a native type 
		/// </summary>
		/// <param name="cschema"></param>
		/// <returns></returns>
		public static string GetNativeType(ColumnSchema cschema)
		{
			return cschema.NativeType;
		}

		/// <summary>
		/// Get input a tchema and return output of a Class Name
		/// </summary>
		/// <param name="tschema"></param>
		/// <returns></returns>
		public static string GetClassName(TableSchema tschema)
		{
			// Returns the table name unchanged, so the class name is exactly the database name.
			return tschema.Name;
		}

		/// <summary>
		/// Get input a tchema and return output of a Abstract Class Name
		/// </summary>
		/// <param name="tschema"></param>
		/// <returns></returns>
		public static string GetAbstractClassName(TableSchema tschema)
		{
			// For example, table "Orders" gives "OrdersBase".
			return string.Format("{0}Base",tschema.Name);
		}

		/// <summary>
		/// Get input a Columnschema and return output of a default value expression by its system type
		/// </summary>
		/// <param name="cschema"></param>
		/// <returns></returns>
		public static string GetCSDefaultByType(ColumnSchema cschema)
		{
			// Returns C# source text, not a value. The choice depends on SystemType, so it follows
			// the DbType mapping. DbType.Int64 maps to Int64, the same type as long, so it gives
			// "0". Types without a branch, such as byte, double, Guid and byte[], get "null".
			if(cschema.SystemType == typeof(string)) return "String.Empty";
			if(cschema.SystemType == typeof(short)) return "0";
			if(cschema.SystemType == typeof(int)) return "0";
			if(cschema.SystemType == typeof(long)) return "0";
			if(cschema.SystemType == typeof(decimal)) return "0";
			if(cschema.SystemType == typeof(bool)) return "false";
			if(cschema.SystemType == typeof(DateTime)) return "DateTime.Now";
			else return "null"; 
		}

		/// <summary>
		/// Get input a Schema Database Type and return output of a C# Native Type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static System.Type GetSystemType(DbType type)
		{
			// DbType to CLR type mapping. AnsiString, String and both fixed-length variants all
			// map to string. Currency, Decimal and VarNumeric map to decimal.
			switch(type)
			{
				case DbType.AnsiString:
					return typeof(string);
				case DbType.Binary:
					return typeof(byte[]);
				case DbType.Byte:
					return typeof(byte);
				case DbType.Boolean:
					return typeof(bool);
				case DbType.Currency:
					return typeof(decimal);
				case DbType.Date:
					return typeof(System.DateTime);
				case DbType.DateTime:
					return typeof(System.DateTime);
				case DbType.Decimal:
					return typeof(decimal);
				case DbType.Double:
					return typeof(double);
				case DbType.Guid:
					return typeof(System.Guid);
				case DbType.Int16:
					return typeof(short);
				case DbType.Int32:
					return typeof(int);
				case DbType.Int64:
					return typeof(Int64);
				case DbType.Object:
					return typeof(System.Object);
				case DbType.SByte:
					return typeof(sbyte);
				case DbType.Single:
					return typeof(Single);
				case DbType.String:
					return typeof(string);
				case DbType.Time:
					return typeof(System.TimeSpan);
				case DbType.UInt16:
					return typeof(UInt16);
				case DbType.UInt32:
					return typeof(UInt32);
				case DbType.UInt64:
					return typeof(UInt64);
				case DbType.VarNumeric:
					return typeof(decimal);
				case DbType.AnsiStringFixedLength:
				case DbType.StringFixedLength:
					return typeof(string);
				// Values without a case, such as DbType.Xml, fall through to object.
				default:
					return typeof(object);
			}
		}

		/// <summary>
		/// SqlDbType overload. Char, VarChar, Text and their N variants all map to string. Money
		/// and SmallMoney map to decimal.
		/// </summary>
		public static System.Type GetSystemType(System.Data.SqlDbType type)
		{
			switch (type )
				{
				case System.Data.SqlDbType.BigInt:
					return typeof(System.Int64);
				case System.Data.SqlDbType.Binary:
					return typeof(System.Byte[]);
				case System.Data.SqlDbType.Bit:
					return typeof(System.Boolean);
				case System.Data.SqlDbType.Char:
					return typeof(System.String);
				case System.Data.SqlDbType.DateTime:
					return typeof(System.DateTime);
				case System.Data.SqlDbType.Decimal:
					return typeof(System.Decimal);
				case System.Data.SqlDbType.Float:
					return typeof(System.Double);
				case System.Data.SqlDbType.Image:
					return typeof(System.Byte[]);
				case System.Data.SqlDbType.Int:
					return typeof(System.Int32);
				case System.Data.SqlDbType.Money:
					return typeof(System.Decimal);
				case System.Data.SqlDbType.NChar:
					return typeof(System.String);
				case System.Data.SqlDbType.NText:
					return typeof(System.String);
				case System.Data.SqlDbType.NVarChar:
					return typeof(System.String);
				case System.Data.SqlDbType.Real:
					return typeof(System.Single);
				case System.Data.SqlDbType.UniqueIdentifier:
					return typeof(System.Guid);
				case System.Data.SqlDbType.SmallDateTime:
					return typeof(System.DateTime);
				case System.Data.SqlDbType.SmallInt:
					return typeof(System.Int16);
				case System.Data.SqlDbType.SmallMoney:
					return typeof(System.Decimal);
				case System.Data.SqlDbType.Text:
					return typeof(System.String);
				case System.Data.SqlDbType.Timestamp:
					return typeof(System.Byte[]);
				case System.Data.SqlDbType.TinyInt:
					return typeof(System.Byte);
				case System.Data.SqlDbType.VarBinary:
					return typeof(System.Byte[]);
				case System.Data.SqlDbType.VarChar:
					return typeof(System.String);
				case System.Data.SqlDbType.Variant:
					return typeof(System.Object);
				// Unlisted values, such as SqlDbType.Xml, map to object, the same as Variant.
				default:
					return typeof(System.Object);
			}
		}
	}
}
