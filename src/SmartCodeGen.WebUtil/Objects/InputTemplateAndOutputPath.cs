/*
 * Pairs a template path, which is passed to Page.LoadControl and so is a virtual path, with the
 * file path that SmartCodeGenUtil writes the rendered output to.
 */
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.Objects
{
	public class InputTemplateAndOutputPath
	{
		#region Members
		string _InputPathFilename;
		string _OutputPathFilename;
		#endregion

		#region Properties
		public string InputPathFilename { get { return _InputPathFilename; } set { _InputPathFilename = value; } }
		public string OutputPathFilename { get { return _OutputPathFilename; } set { _OutputPathFilename = value; } }
		#endregion

		#region Constructors
		public InputTemplateAndOutputPath()
		{
		}

		public InputTemplateAndOutputPath(string inputPathFileName , string outputPathFileName)
		{
			_InputPathFilename = inputPathFileName;
			_OutputPathFilename = outputPathFileName;
		}

		#endregion
	}
}
