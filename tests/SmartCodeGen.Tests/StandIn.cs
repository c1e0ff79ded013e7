using System;
using System.IO;
using SmartCodeGen.Stubs.SqlServer;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once for the test run, on a free loopback port, loaded with
    /// examples/sample.sql and sales.sql.
    /// </summary>
    public static class StandIn
    {
        private static string connectionString;
        private static readonly object padlock = new object();

        public static string ConnectionString
        {
            get
            {
                lock (padlock)
                {
                    if (connectionString == null)
                    {
                        SqlEngine engine = new SqlEngine("Northwind");
                        engine.RunScript(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.sql"));
                        engine.RunScript(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sales.sql"));
                        // Port 0 asks for a free port, so the string is built from server.Port
                        // after Start rather than from a fixed number.
                        TdsServer server = new TdsServer(engine, 0);
                        server.Start();
                        connectionString = String.Format("Data Source=127.0.0.1,{0};Initial Catalog=Northwind;User ID=sa;Password=any", server.Port);
                    }
                    return connectionString;
                }
            }
        }
    }
}
