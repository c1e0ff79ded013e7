/*
 * Base class for code-generation pages: it holds the object whose properties are edited
 * (TheProperties), the list of template/output pairs and a shared value bag, and it runs two event
 * pipelines. LoadUIProperties_PipeLine raises the pre, main and complete load events in that
 * order. Generate_PipeLine raises the pre, main and complete generate events and then
 * CleanTheProperties. Handlers must be attached to the events before a pipeline runs.
 * _LoadUIProperties is a ready-made load handler that creates one editor control per public
 * property of TheProperties, choosing each control through the type-to-control map that is read
 * from PropertyAndUIPropertyMaps.xml on first use.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using SCGUtil = SmartCodeGen.WebUtil.Util;
using ObjectCollection = SmartCodeGen.WebUtil.Objects;
using SCG = SmartCodeGen;

namespace SmartCodeGen.WebUtil.Base
{
    public abstract class ScPageBase : System.Web.UI.Page
    {
        #region Events
        /// <summary>
        /// Raised in sequence by the pipeline methods below, through the runner methods of the same
        /// names.
        /// </summary>
        public event EventHandler OnPreLoadUIProperties;
        public event EventHandler OnLoadUIProperties;
        public event EventHandler OnLoadUIPropertiesComplete;
        public event EventHandler OnPreGenerate;
        public event EventHandler OnGenerate;
        public event EventHandler OnGenerateComplete;
        public event EventHandler OnCleanTheProperties;
        #endregion

        #region Runners
        /// <summary>
        /// Each runner raises its event only when it has subscribers, since invoking a null event
        /// would throw; with no subscribers the step does nothing.
        /// </summary>
        public void PreLoadUIProperties(object sender, EventArgs e)
        {
            if (OnPreLoadUIProperties != null)
                OnPreLoadUIProperties(sender, e);
        }

        public void LoadUIProperties(object sender, EventArgs e)
        {
            if (OnLoadUIProperties != null)
                OnLoadUIProperties(sender, e);
        }

        public void LoadUIPropertiesComplete(object sender, EventArgs e)
        {
            if (OnLoadUIPropertiesComplete != null)
                OnLoadUIPropertiesComplete(sender, e);
        }

        public void PreGenerate(object sender, EventArgs e)
        {
            if (OnPreGenerate != null)
                OnPreGenerate(sender, e);
        }

        public void Generate(object sender, EventArgs e)
        {
            if (OnGenerate != null)
                OnGenerate(sender, e);
        }

        public void GenerateComplete(object sender, EventArgs e)
        {
            if (OnGenerateComplete != null)
                OnGenerateComplete(sender, e);
        }

        public void CleanTheProperties(object sender, EventArgs e)
        {
            if (OnCleanTheProperties != null)
                OnCleanTheProperties(sender, e);
        }
        #endregion

        #region Default Property Handlers

        /// <summary>
        /// Expects an ScEventArgs whose Item holds the target container under "control", and
        /// TheProperties must be set, because its runtime type is reflected over. All enum
        /// properties use the single "ScEnum" map entry and get no editor if that entry is absent.
        /// Other public types are matched on their full type name, and the first matching entry
        /// wins. Each editor is loaded from ~/PropertyControls/ with the PropertyInfo as its
        /// constructor argument and takes the property's name as its control ID; e.g. an entry with
        /// PropertyUI "X.ascx" gives "~/PropertyControls/X.ascx".
        /// </summary>
        protected void _LoadUIProperties(object sender, EventArgs e)
        {
            Control ctl = ((ScEventArgs) e).Item["control"] as Control;
            PropertyInfo[] infos = TheProperties.GetType().GetProperties();
            UserControl newCtl;

            for (int i = 0; i < infos.Length; i++)
            {
                PropertyInfo info = infos[i];
                if (info.PropertyType.IsEnum && info.PropertyType.IsPublic)
                {
                    ObjectCollection.PropertyTypeAndUIPropertyMap map =
                        UIPropertyMapCollection.GetByTypeName("ScEnum");

                    if (map != null)
                    {
                        newCtl = _Util.LoadControl(this.Page,
                                                     String.Format(
                                                         "~/PropertyControls/{0}",
                                                         map.PropertyUI),
                                                     info);
                        newCtl.ID = info.Name;
                        ctl.Controls.Add(newCtl);
                    }
                }
                else
                {
                    if (info.PropertyType.IsPublic)
                    {
                        foreach (ObjectCollection.PropertyTypeAndUIPropertyMap map in
                            UIPropertyMapCollection)
                        {
                            // Type.ToString gives the full type name, e.g. "System.String", so map
                            // entries must use full names.
                            if (map.PropertyType == info.PropertyType.ToString())
                            {
                                newCtl = _Util.LoadControl(this.Page,
                                                             String.Format(
                                                                 "~/PropertyControls/{0}",
                                                                 map.PropertyUI),
                                                             info);
                                newCtl.ID = info.Name;
                                ctl.Controls.Add(newCtl);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like _LoadUIProperties, but reflects over Item["profile"] instead of
        /// TheProperties, treats enums like any other type and does not check that the type is
        /// public.
        /// </summary>
        private void __LoadUIProperties(object sender, EventArgs e)
        {
            Control ctl = ((ScEventArgs) e).Item["control"] as Control;
            object profile = ((ScEventArgs) e).Item["profile"];

            PropertyInfo[] infos = profile.GetType().GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                PropertyInfo info = infos[i];
                foreach (ObjectCollection.PropertyTypeAndUIPropertyMap map in UIPropertyMapCollection)
                {
                    if (map.PropertyType == info.PropertyType.ToString())
                    {
                        UserControl newCtl =
                            _Util.LoadControl(this.Page,
                                                String.Format(
                                                    "~/PropertyControls/{0}",
                                                    map.PropertyUI),
                                                info);
                        newCtl.ID = info.Name;
                        ctl.Controls.Add(newCtl);
                        break;
                    }
                }
            }
        }

        #endregion

        private ObjectCollection.PropertyTypeAndUIPropertyMapCollection uiPropertyMapCollection =null;

        /// <summary>
        /// The map is read from the XML file on first access and then kept for the life of this
        /// page instance.
        /// </summary>
        protected ObjectCollection.PropertyTypeAndUIPropertyMapCollection UIPropertyMapCollection
        {
            get
            {
                if (uiPropertyMapCollection == null)
                {
                    LoadPropertyTypeAndPropertyUIMap();
                }

                return uiPropertyMapCollection;
            }
        }


        private SCGUtil.SmartCodeGenUtil __Util;
        public SCGUtil.SmartCodeGenUtil _Util
        {
            get
            {
                if (__Util == null)
                    return __Util = new SCGUtil.SmartCodeGenUtil();
                else
                    return __Util;
            }
        }



        #region Pipelines

        public void LoadUIProperties_PipeLine(object sender, EventArgs e)
        {
            this.PreLoadUIProperties(sender, e);
            this.LoadUIProperties(sender, e);
            this.LoadUIPropertiesComplete(sender, e);
        }

        public void Generate_PipeLine(object sender, EventArgs e)
        {
            this.PreGenerate(sender, e);
            this.Generate(sender, e);
            this.GenerateComplete(sender, e);
            this.CleanTheProperties(sender, e);
        }
        #endregion

        private object properties;
        public object TheProperties
        {
            get { return properties; }
            set { properties = value; }
        }

        private ObjectCollection.InputTemplateAndOutputPathCollection ioList = null;
        /// <summary>
        /// Created empty on first access; holds the template and output path pairs that
        /// SmartCodeGenUtil.GenerateOutputAsFiles can walk.
        /// </summary>
        public ObjectCollection.InputTemplateAndOutputPathCollection IOList
        {
            get
            {
                if (ioList == null)
                    ioList = new ObjectCollection.InputTemplateAndOutputPathCollection();

                return ioList;
            }
        }

        private System.Collections.Generic.Dictionary<string, object> scPropertyBag = null;
        /// <summary>
        /// Values that the property editors share with the page, created on first use.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> ScPropertyBag
        {
            get
            {
                if (scPropertyBag == null)
                    scPropertyBag = new System.Collections.Generic.Dictionary<string, object>();

                return scPropertyBag;
            }
        }

        /// <summary>
        /// Only wires Init and Load to handlers whose bodies are empty.
        /// </summary>
        public ScPageBase()
        {
            Init += new EventHandler(Page_Init);
            Load += new EventHandler(Page_Load);
        }

        private void Page_Init(object sender, EventArgs e)
        {
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }

        #region Private Functions



        private void LoadPropertyTypeAndPropertyUIMap()
        {
            ObjectCollection.PropertyTypeAndUIPropertyMapCollection collection
                = new ObjectCollection.PropertyTypeAndUIPropertyMapCollection();


            // The new collection only tells LoadSerializedObjectFromFile which type to
            // deserialize, and the returned object replaces it. PhysicalApplicationPath is the
            // site's root folder with a trailing separator, so the file must sit in the
            // application root, and the call needs a live Request.
            collection = (ObjectCollection.PropertyTypeAndUIPropertyMapCollection) _Util.LoadSerializedObjectFromFile(collection, Request.PhysicalApplicationPath + "PropertyAndUIPropertyMaps.xml");

            this.uiPropertyMapCollection = collection;
        }

        #endregion
    }
}
