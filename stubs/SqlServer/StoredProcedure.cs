// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using System.Collections.Generic;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// A procedure that CREATE PROCEDURE declared: its text, parameters and body.
    /// </summary>
    public class StoredProcedure
    {
        #region Members
        private string name;
        private string text;
        private string body;
        private DateTime created;
        private List<ProcedureParameter> parameters = new List<ProcedureParameter>();
        #endregion

        #region Properties
        public string Name { get { return name; } set { name = value; } }
        /// <summary>The batch as written, for ROUTINE_DEFINITION.</summary>
        public string Text { get { return text; } set { text = value; } }
        /// <summary>What follows AS, run on SQLite.</summary>
        public string Body { get { return body; } set { body = value; } }
        public DateTime Created { get { return created; } set { created = value; } }
        public List<ProcedureParameter> Parameters { get { return parameters; } }
        #endregion
    }
}
