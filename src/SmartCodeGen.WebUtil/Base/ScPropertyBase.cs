/*
 * Abstract user control that gives derived controls a lazily built SmartCodeGenUtil helper and
 * access to the hosting page when that page derives from ScPageBase. ScPropertyBag and ParentPage
 * check the page type on every read and throw when the control is hosted on any other page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SmartCodeGen.WebUtil.Util;
using System.Collections.Generic;

namespace SmartCodeGen.WebUtil.Base
{
    public abstract class ScPropertyBase : UserControl
    {
        SmartCodeGenUtil __Util;
        public SmartCodeGenUtil _Util
        {
            get
            {
                // Built on the first read and kept in __Util, so later reads return the same
                // instance.
                if ( __Util == null ) return __Util = new SmartCodeGenUtil();
                else return __Util;
            }
        }
        public Dictionary<string, object> ScPropertyBag
        {
            get
            {
                if ( this.Page is ScPageBase ) return (( ScPageBase ) this.Page).ScPropertyBag;
                else throw new Exception( "Page is not ScPageBase, ScPropertyBag cannot be retrieved" );
            }
        }
        public ScPageBase ParentPage
        {
            get
            {
                if ( this.Page is ScPageBase ) return ( ScPageBase ) this.Page;
                else throw new Exception( "Parent Page is not ScPageBase" );
            }
        }
    }
}
