using System;
using System.Diagnostics;
using System.IO;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on the port that the example site's web.config names, then
    /// the site with examples/web/run-site.sh; stops both by process id.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Port 18080 here matches the port passed to the site script's start command below.
        /// </summary>
        public const string Address = "http://127.0.0.1:18080/Default.aspx";

        private Process standIn;
        private string script;

        public SiteFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "SmartCodeGen.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            script = Path.Combine(root, "examples/web/run-site.sh");

            string bin = AppDomain.CurrentDomain.BaseDirectory;
            standIn = Start("mono", "\"" + Path.Combine(bin, "SqlServerStandIn.exe") + "\" --port 14330 --database Northwind --script \"" + Path.Combine(bin, "sample.sql") + "\"");
            string line = standIn.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening")) throw new InvalidOperationException("The stand-in did not start on port 14330: " + standIn.StandardError.ReadToEnd());

            using (Process site = Start("bash", "\"" + script + "\" start 18080 19000"))
            {
                site.WaitForExit();
                if (site.ExitCode != 0) throw new InvalidOperationException("The site did not start: " + site.StandardError.ReadToEnd());
            }
        }

        private static Process Start(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            return Process.Start(info);
        }

        public void Dispose()
        {
            using (Process stop = Start("bash", "\"" + script + "\" stop")) stop.WaitForExit();
            standIn.Kill();
            standIn.WaitForExit();
        }
    }
}
