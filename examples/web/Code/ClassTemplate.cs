using System;
using SmartCodeGen.Providers;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Template of a C# class for the table picked on the page; Templates/ClassTemplate.ascx
    /// renders it.
    /// </summary>
    public class ClassTemplate : ScTemplateBase
    {
        #region Members
        protected string Namespace;
        protected string Modifier;
        protected TableSchema Table;
        #endregion

        public override void PreGenerateTemplateCode(object sender, EventArgs e)
        {
            ExampleProperties properties = (ExampleProperties)ParentPage.TheProperties;
            Namespace = properties.Namespace.MandatoryString;
            Modifier = properties.Modifier.ToString().ToLower();
            Table = properties.Tables.CurrentTableSchema;
        }
    }
}
