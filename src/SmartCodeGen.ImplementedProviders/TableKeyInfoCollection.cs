/*
 * Gathers TableKeyInfo entries; Add takes only that type and forwards each one to the base
 * collection with a first argument of 0.
 */
using SmartCodeGen.Providers;
using SmartCodeGen.Providers.Base;
using System.Xml.Serialization;

namespace SmartCodeGen.ImplementedProviders
{
    internal class TableKeyInfoCollection : BaseCollection
    {

        public TableKeyInfoCollection()
        {
        }

        public void Add(TableKeyInfo obj)
        {
            base.Add(0, obj);
        }
    }
}
