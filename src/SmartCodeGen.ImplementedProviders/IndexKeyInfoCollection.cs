/*
 * Gathers IndexKeyInfo entries, handing each to the base collection's Add with a first argument of
 * 0.
 */
using SmartCodeGen.Providers;
using SmartCodeGen.Providers.Base;
using System.Xml.Serialization;

namespace SmartCodeGen.ImplementedProviders
{
    internal class IndexKeyInfoCollection : BaseCollection
	{

		public IndexKeyInfoCollection()
		{
		}

        public void Add(IndexKeyInfo obj)
		{
			base.Add(0,obj);
		}
	}
}
