/*
 * Reads an XSD file named on the command line, converts its global types and elements into
 * XML-serialization type mappings, exports them as CodeDOM classes in the namespace
 * SmartCodeGen.Generated, and writes the resulting C# source to a second path. Main fills the two
 * static paths through ParseArgs, checks them, then runs Generate on a new instance. Any
 * exception, including one raised inside Generate, is printed together with a usage text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace SmartCodeGeneratorXsdConsole
{
    class Program
    {
        /// <summary>
        /// After ParseArgs runs, an empty string rather than null marks a missing argument.
        /// </summary>
        static string _xsdpath;
        static string _filename;

        // Parse the command line and dispatch to code generation
        static void Main(string[] args)
        {
            ParseArgs(args);
            try
            {
                // Only missing arguments are caught here; a path that does not exist fails when
                // Generate opens it and reaches the same handler.
                if (_xsdpath == String.Empty) throw new Exception("Invalid Schema, Cannot find Schema.");
                if (_filename == String.Empty) throw new Exception("Invalid Filename to Generate.");
                Program prog = new Program();
                prog.Generate();
            }
            catch (Exception excep)
            {
                Console.WriteLine(excep.ToString());
                Console.WriteLine(@"
        // SmartCodeGenerator Xsd Console application to generate C# Class from xsd schema.
        //
        // Command line:  <schema>.xsd <filename>
        // Example:   scgxsd_console c:\students.xsd c:\students.cs 
        //");

                return;
            }
        }

        public void Generate()
        {
            // Read the schema file.
            XmlSchema xsd;
            using (FileStream fs = new FileStream(_xsdpath, FileMode.Open, FileAccess.Read))
            {
                xsd = XmlSchema.Read(fs, null);
            }
            // Use compiled schemas.  It's not possible to create classes with plain schema.
            Console.WriteLine("xsd.IsCompiled {0}", xsd.IsCompiled);
            XmlSchemas xsds = new XmlSchemas();
            xsds.Add(xsd);
            // The importer needs the schema compiled so that type references are resolved.
            xsds.Compile(null, true);

            XmlSchemaImporter importer = new XmlSchemaImporter(xsds);
            CodeNamespace codeNamespace = new CodeNamespace("SmartCodeGen.Generated");
            XmlCodeExporter exporter = new XmlCodeExporter(codeNamespace);

            List<object> list = new List<object>();
            foreach (XmlSchemaType schemType in xsd.SchemaTypes.Values)
            {

                // Named schema types are mapped with ImportSchemaType and top-level elements with
                // ImportTypeMapping; both results go into one list for export.
                list.Add(importer.ImportSchemaType(schemType.QualifiedName));
            }

            foreach (XmlSchemaElement schemElement in xsd.Elements.Values)
            {
                list.Add(importer.ImportTypeMapping(schemElement.QualifiedName));
            }

            foreach (XmlTypeMapping map in list)
            {
                exporter.ExportTypeMapping(map);
            }

            // Throws if any generated identifier is not valid for the code generator.
            CodeGenerator.ValidateIdentifiers(codeNamespace);

            CSharpCodeProvider prov = new CSharpCodeProvider();

            // Write the C# file
            using (StringWriter sw = new StringWriter())
            {
            prov.GenerateCodeFromNamespace(codeNamespace, sw, new CodeGeneratorOptions());
            string src = sw.GetStringBuilder().ToString();

            // File.CreateText replaces an existing file at this path.
            using (StreamWriter tw = File.CreateText(_filename))
            {
                tw.Write(src);
            }
            }
            Console.WriteLine("C# Class Created Successfully.");
        }

        static void ParseArgs(string[] args)
        {
            try
            {
                // Only the first two arguments are used; any further ones are ignored.
                if (args.Length >= 1)
                    _xsdpath = args[0];
                if (args.Length >= 2)
                    _filename = args[1];
            }
            catch { }
            finally
            {
                // The finally block always leaves both fields non-null, so Main can compare them
                // with String.Empty.
                if (_xsdpath == null)
                    _xsdpath = String.Empty;
                if (_filename == null)
                    _filename = String.Empty;
            }
        } 

    }
}
