/*
 * Describes one column of a command's result set, taking its connection string, provider and
 * database from the command so it reports the same settings.
 */
using System;
using System.Data;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// One column of a result set that a command returns.
	/// </summary>
	[Serializable()]
	public class CommandResultColumnSchema : DataObjectBase {
		private CommandSchema command;

		public CommandResultColumnSchema(CommandSchema command, string name, DbType dataType, string nativeType, int size, byte precision, int scale, bool allowDBNull) {
			// command must not be null: its properties are read before any field is set.
			this.connectionString = command.ConnectionString;
			this.databaseSchemaProvider = command.DatabaseSchemaProvider;
			this.database = command.Database;
			this.command = command;
			this.name = name;
			this.dataType = dataType;
			this.nativeType = nativeType;
			this.size = size;
			this.precision = precision;
			this.scale = scale;
			this.allowDBNull = allowDBNull;
		}

		public CommandSchema Command {
			get { return command; }
		}
	}
}
