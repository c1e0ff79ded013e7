/*
 * Helpers that turn template user controls into generated text or files, load editor controls with
 * constructor arguments, and read or write objects as XML. Both output paths load the control with
 * Page.LoadControl. If the control derives from ScTemplateBase, they call its
 * PreGenerateTemplateCode and then render it into a string; any other control yields empty output.
 * ScPageBase uses LoadControl for its property editors and LoadSerializedObjectFromFile for its
 * type map.
 */
using SmartCodeGen.WebUtil.Base;
using SmartCodeGen.WebUtil.Objects;
using System;
using System.Web;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

namespace SmartCodeGen.WebUtil.Util
{
    public class SmartCodeGenUtil : IDisposable
    {		
        public string GeneratedOutputAsText(System.Web.UI.Page page, InputTemplateAndOutputPath io , EventArgs e)
		{
			System.Web.UI.UserControl ctl
				= page.LoadControl(io.InputPathFilename) as System.Web.UI.UserControl;

			return GetGeneratedTemplateCode(ctl , e);
		}

        public string GeneratedOutputAsText(System.Web.UI.Page page, string templateFileNamePath, EventArgs e)
        {
            System.Web.UI.UserControl ctl
                = page.LoadControl(templateFileNamePath) as System.Web.UI.UserControl;

            return GetGeneratedTemplateCode(ctl, e);
        }

		/// <summary>
		/// The sender passed to PreGenerateTemplateCode is this utility, not the page.
		/// </summary>
		private string GetGeneratedTemplateCode(System.Web.UI.UserControl ctl , EventArgs e)
		{
			string output = string.Empty;
			if (ctl is ScTemplateBase)
			{
				((ScTemplateBase) ctl).PreGenerateTemplateCode(this , e);
				output= GetGeneratedTemplateCode((ScTemplateBase) ctl);
			}
			return output;
		}

		/// <summary>
		/// RenderControl writes the control's markup through the HtmlTextWriter into sb, so the
		/// returned string is exactly the rendered template.
		/// </summary>
		private string GetGeneratedTemplateCode(ScTemplateBase ctrl)
		{
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			System.Web.UI.HtmlTextWriter htw = new System.Web.UI.HtmlTextWriter(sw);
			ctrl.RenderControl(htw);

			return sb.ToString();
		}

        /// <summary>
        /// Loads the control, then looks on its base type, the class the .ascx inherits from, for a
        /// constructor whose parameters fit the runtime types of the arguments, and runs that
        /// constructor on the instance already created. E.g. ScPageBase passes one PropertyInfo, so
        /// the base type needs a constructor that takes one. A null argument fails at GetType, and
        /// a missing constructor raises MemberAccessException.
        /// </summary>
        public System.Web.UI.UserControl LoadControl(System.Web.UI.Page page, string UserControlPath, params object[] constructorParameters)
        {
            int j = 0;
            Type[] parameterTypes = new Type[constructorParameters.Length];
            foreach (object parameter in constructorParameters)
            {
                parameterTypes[j] = parameter.GetType();
                j++;
            }

            System.Web.UI.UserControl ctl
                = page.LoadControl(UserControlPath) as System.Web.UI.UserControl;


            ConstructorInfo ci = ctl.GetType().BaseType.GetConstructor(parameterTypes);
            if (ci == null)
            {
                throw new MemberAccessException("The requested constructor was not found on : " + ctl.GetType().BaseType.ToString());
            }

            ci.Invoke(ctl,constructorParameters);

            return ctl;
        }


		public void GenerateOutputAsFiles(System.Web.UI.Page page, InputTemplateAndOutputPathCollection ioList, EventArgs e)
		{
			// loop thru the collection:
			foreach (InputTemplateAndOutputPath io in ioList)
				GenerateOutputAsFile(page , io , e);
		}
		
		/// <summary>
		/// Creates the folder when it is missing, and File.CreateText replaces any existing file; a
		/// control that is not a template produces an empty file.
		/// </summary>
		public void GenerateOutputAsFile(System.Web.UI.Page page, InputTemplateAndOutputPath io , EventArgs e)
		{
			System.Web.UI.UserControl ctl 
				= page.LoadControl(io.InputPathFilename) as System.Web.UI.UserControl;
            
			string output = GetGeneratedTemplateCode(ctl , e);

            FileInfo fileName = new System.IO.FileInfo(io.OutputPathFilename);

            if (!System.IO.Directory.Exists(fileName.DirectoryName))
                System.IO.Directory.CreateDirectory(fileName.DirectoryName);

            using (StreamWriter outFile = System.IO.File.CreateText(io.OutputPathFilename))
            {
                outFile.Write(output);
            }
		}

		/// <summary>
		/// objectToLoad only supplies the type; the newly deserialized object is returned, and the
		/// reader is closed even when reading fails.
		/// </summary>
		public object LoadSerializedObjectFromFile(object objectToLoad,string path)
		{
			// get the runtime type of the object to be Deserialize
			TextReader textReader = null;
			try
			{
				Type tObjectType = objectToLoad.GetType();

				// instantiate the xml serializer
				XmlSerializer serializer = new XmlSerializer(tObjectType);

				// create the stream reader and deserialize
				textReader = new StreamReader(path);
				objectToLoad = serializer.Deserialize(textReader);

			}
			finally
			{
				if (textReader != null)
					textReader.Close();
			}

			return objectToLoad;
		}
		
		public void SerializeObjectToFile(object objectToSerialize, string path)
		{
			// Deleting first matters because OpenOrCreate does not truncate, so a shorter new XML
			// would leave old bytes behind; File.Delete does nothing when the file is absent.
			System.IO.File.Delete(path);

			FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
			try
			{
				XmlSerializer s = new XmlSerializer(objectToSerialize.GetType());
				s.Serialize(fs, objectToSerialize);
			}
			finally
			{
				fs.Close();
			}
		}

        public void Dispose()
        { }

    }
}
