using System;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// One result set of a command, with its columns in the order the command returns them.
	/// </summary>
	[Serializable()]
	public class CommandResultSchema : SchemaBase {
		private CommandSchema command;
		private CommandResultColumnSchemaCollection columns;

		public CommandResultSchema(CommandSchema command, string name, CommandResultColumnSchemaCollection columns) {
			this.connectionString = command.ConnectionString;
			this.databaseSchemaProvider = command.DatabaseSchemaProvider;
			this.database = command.Database;
			this.command = command;
			this.name = name;
			this.columns = columns;
		}

		public CommandSchema Command {
			get { return command; }
		}

		public CommandResultColumnSchemaCollection Columns {
			get { return columns; }
		}
	}
}
