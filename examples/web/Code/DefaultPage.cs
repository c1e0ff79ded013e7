using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using SmartCodeGen.Providers;
using SmartCodeGen.WebUtil.Base;
using SmartCodeGen.WebUtil.Objects;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Loads an editor for each of ExampleProperties' properties from the map file, and generates
    /// a class for the chosen table with Templates/ClassTemplate.ascx.
    /// </summary>
    public class DefaultPage : ScPageBase
    {
        private const string Template = "~/Templates/ClassTemplate.ascx";

        protected override void OnInit(EventArgs e)
        {
            TheProperties = new ExampleProperties();
            OnLoadUIProperties += new EventHandler(_LoadUIProperties);
            OnGenerate += new EventHandler(ShowAndWriteOutput);
            base.OnInit(e);

            Hashtable item = new Hashtable();
            item["control"] = FindControl("Properties");
            LoadUIProperties_PipeLine(this, new ScEventArgs(item));
            ((Button)FindControl("Generate")).Click += new EventHandler(GenerateClick);
        }

        private void GenerateClick(object sender, EventArgs e)
        {
            if (!IsValid) return;
            Generate_PipeLine(this, e);
        }

        /// <summary>
        /// Shows the generated class and writes the IOList's files into the output folder.
        /// </summary>
        private void ShowAndWriteOutput(object sender, EventArgs e)
        {
            ExampleProperties properties = (ExampleProperties)TheProperties;
            ((Literal)FindControl("Output")).Text = HttpUtility.HtmlEncode(_Util.GeneratedOutputAsText(this, Template, e));

            string file = Path.Combine(properties.OutputFolder, SchemaHelper.GetClassName(properties.Tables.CurrentTableSchema) + ".cs");
            IOList.Add(new InputTemplateAndOutputPath(Template, file));
            _Util.GenerateOutputAsFiles(this, IOList, e);
            ((Literal)FindControl("Written")).Text = HttpUtility.HtmlEncode("Written to " + file);
        }
    }
}
