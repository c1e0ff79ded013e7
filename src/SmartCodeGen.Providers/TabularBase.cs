/*
 * Concrete SchemaBase that adds nothing beyond a default constructor.
 */
using System;

namespace SmartCodeGen.Providers {

	[Serializable()]
	public class TabularBase : SchemaBase {

		public TabularBase() { } 
	}
}
