/*
 * Wraps one string in its own type, so the map can give it an editor separate from the one for
 * System.String, keyed by this class's full name.
 */
using System;
using System.Web.UI;
using System.Xml.Serialization;
using ProviderUtil = SmartCodeGen.WebUtil.Util;
using PropertyCollection = SmartCodeGen.WebUtil.PropTypes;

namespace SmartCodeGen.WebUtil.PropTypes
{
    [Serializable]
    public class ScMandatoryStringProperty
    {
        private string mandatoryString;

        public string MandatoryString
        {
            get { return mandatoryString; }
            set { mandatoryString = value; }
        }
    }

}
