/*
 * Base user control for property editors, which ScPageBase loads from ~/PropertyControls/ for each
 * property; ParentPage returns the host page as ScPageBase and throws for any other page type, and
 * _Util is created on first use.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using SCGBase = SmartCodeGen.WebUtil.Base;
using SCGUtil = SmartCodeGen.WebUtil.Util;

namespace SmartCodeGen.WebUtil.Base
{
	public abstract class ScUIPropertyBase : System.Web.UI.UserControl
	{
		#region Properties
		private SmartCodeGen.WebUtil.Util.SmartCodeGenUtil __Util;
		public SCGUtil.SmartCodeGenUtil _Util
		{
			get
			{
				if(__Util == null)
					return __Util
                        = new SmartCodeGen.WebUtil.Util.SmartCodeGenUtil();
				else
					return __Util;
			}
		}

		public ScPageBase ParentPage
		{
			get
			{
				if (this.Page is ScPageBase)
					return (ScPageBase) this.Page;
				else throw new Exception("Parent Page is not ScPageBase");
			}
		}
		#endregion

		#region Construtors
		protected ScUIPropertyBase()
		{
		}
		#endregion
	}
}
