/*
 * Abstract serializable base that keeps an integer identifier in a protected field, read and set
 * through an overridable property.
 */
using System;

namespace SmartCodeGen.Providers.Base
{
	[Serializable()]
	public abstract class BaseObject {
		#region Members
		protected int _id;
		#endregion

		#region Properties
		public virtual int ID {
			get { return _id; }
			set { _id = value; }
		}
		#endregion

		#region Constructors
		public BaseObject() { }
		#endregion
	}
}
