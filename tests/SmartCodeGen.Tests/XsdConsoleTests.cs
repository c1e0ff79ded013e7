/*
 * Runs the schema-to-class console program as a child process under Mono and checks its console
 * text and the file it writes. Run joins the arguments with plain spaces, so callers quote paths
 * themselves. It reads all standard output before it waits for exit. One test feeds a schema with
 * a named complex type and a root element of anonymous type; the other passes no arguments at all.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// Runs scgxsd_console.exe under Mono as a user runs it from the command line.
    /// </summary>
    public class XsdConsoleTests
    {
        #region Helpers
        private static string Run(string workingDirectory, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scgxsd_console.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            // Each test gives its own empty temp folder, so files written relative to it can be
            // checked there.
            info.WorkingDirectory = workingDirectory;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                // Reading to the end before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
        #endregion

        [Fact]
        public void GeneratesClassesForNamedTypeAndRootElement()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string xsd = Path.Combine(dir, "students.xsd");
            string cs = Path.Combine(dir, "students.cs");
            File.WriteAllText(xsd,
@"<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>
  <xs:complexType name='Student'>
    <xs:sequence>
      <xs:element name='Name' type='xs:string'/>
      <xs:element name='Age' type='xs:int'/>
    </xs:sequence>
  </xs:complexType>
  <xs:element name='School'>
    <xs:complexType>
      <xs:sequence>
        <xs:element name='Pupil' type='Student' maxOccurs='unbounded'/>
      </xs:sequence>
    </xs:complexType>
  </xs:element>
</xs:schema>");

            string output = Run(dir, "\"" + xsd + "\"", "\"" + cs + "\"");

            Assert.Contains("C# Class Created Successfully.", output);
            string code = File.ReadAllText(cs);
            // No namespace is passed on the command line, so this is the namespace the program
            // chooses itself.
            Assert.Contains("namespace SmartCodeGen.Generated", code);
            Assert.Contains("public partial class Student", code);
            // The root element's anonymous complex type becomes a class named after the element,
            // School.
            Assert.Contains("public partial class School", code);
            Assert.Contains("public string Name", code);
            Assert.Contains("public int Age", code);
            // maxOccurs='unbounded' on Pupil yields an array of the named type Student.
            Assert.Contains("public Student[] Pupil", code);
        }

        [Fact]
        public void MissingArgumentsPrintUsageAndWriteNothing()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            string output = Run(dir);

            Assert.Contains("Invalid Schema, Cannot find Schema.", output);
            Assert.Contains("Command line:  <schema>.xsd <filename>", output);
            Assert.DoesNotContain("C# Class Created Successfully.", output);
            // The folder was just created empty, so any file in it would come from the program.
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
