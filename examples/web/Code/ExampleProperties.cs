/*
 * Holds the values a generator page edits, each starting from a default set in a field initializer
 * or the constructor.
 */
using System.Configuration;
using System.IO;
using SmartCodeGen.WebUtil.PropTypes;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// The page's properties; each gets the editor that PropertyAndUIPropertyMaps.xml names for
    /// its type.
    /// </summary>
    public class ExampleProperties
    {
        #region Members
        /// <summary>
        /// Joins the temp folder and SmartCodeGen, e.g. /tmp/ gives /tmp/SmartCodeGen; nothing here
        /// creates that folder.
        /// </summary>
        private string outputFolder = Path.Combine(Path.GetTempPath(), "SmartCodeGen");
        private ClassModifier modifier = ClassModifier.Public;
        private ScMandatoryStringProperty classNamespace = new ScMandatoryStringProperty();
        /// <summary>
        /// Runs on every construction. A missing Northwind entry makes the indexer return null and
        /// the .ConnectionString access throw, so no instance can be built without it.
        /// </summary>
        private ScSqlTablesProperty tables = new ScSqlTablesProperty(ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString, string.Empty);
        #endregion

        public ExampleProperties()
        {
            // The field initializer leaves the property empty, so the default namespace is set
            // here.
            classNamespace.MandatoryString = "SmartCodeGen.Generated";
        }

        #region Properties
        /// <summary>Where the generated files are written.</summary>
        public string OutputFolder { get { return outputFolder; } set { outputFolder = value; } }
        public ClassModifier Modifier { get { return modifier; } set { modifier = value; } }
        public ScMandatoryStringProperty Namespace { get { return classNamespace; } set { classNamespace = value; } }
        public ScSqlTablesProperty Tables { get { return tables; } set { tables = value; } }
        #endregion
    }
}
