// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using System.Threading;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// SqlServerStandIn.exe --port 14330 --database Northwind --script examples/sample.sql
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            int port = 14330;
            string database = "master";
            string script = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--database") database = args[i + 1];
                else if (args[i] == "--script") script = args[i + 1];
            }

            SqlEngine engine = new SqlEngine(database);
            if (script != null) engine.RunScript(script);
            TdsServer server = new TdsServer(engine, port);
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1,{0} (database {1})", server.Port, database);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
