/*
 * Base user control for code templates: SmartCodeGenUtil calls PreGenerateTemplateCode with itself
 * as sender and with the caller's EventArgs, then renders the control, and the rendered output
 * becomes the generated text. _Util is created on first use.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SCG = SmartCodeGen;
using SCGBase = SmartCodeGen.WebUtil.Base;
using SCGUtil = SmartCodeGen.WebUtil.Util;
using ProviderUtil = SmartCodeGen.WebUtil.Util;

namespace SmartCodeGen.WebUtil.Base
{
    public abstract class ScTemplateBase : System.Web.UI.UserControl
    {
        private SmartCodeGen.WebUtil.Util.SmartCodeGenUtil __Util;
        public abstract void PreGenerateTemplateCode(object sender, EventArgs e);

        public ScTemplateBase()
        {
        }

        public SCGUtil.SmartCodeGenUtil _Util
        {
            get
            {
                if (__Util == null)
                    return __Util
                        = new SmartCodeGen.WebUtil.Util.SmartCodeGenUtil();
                else
                    return __Util;
            }
        }

        /// <summary>
        /// Gives templates the host page, e.g. its TheProperties; throws if the control is loaded
        /// on a page that does not derive from ScPageBase.
        /// </summary>
        public ScPageBase ParentPage
        {
            get
            {
                if (this.Page is ScPageBase)
                    return (ScPageBase) this.Page;
                else throw new Exception("Parent Page is not ScPageBase");
            }
        }
    }
}
