/*
 * Abstract base for objects identified by an integer ID, which BaseCollection's key lookups
 * compare; Property_ID holds that property's name as a string.
 */
using System;

namespace SmartCodeGen.WebUtil.Base
{
	[Serializable]
	public abstract class BaseObject
	{
		#region Constants
		public const string Property_ID = "ID";
		#endregion

		#region Members
		protected int _id;
		protected readonly string defaultString = string.Empty;
		protected readonly int	 defaultInteger = -1;
		/// <summary>
		/// These defaults are not used anywhere in this library.
		/// </summary>
		protected readonly int defaultYear = 1753;
		protected readonly int defaultMonth = 1;
		protected readonly int defaultDay = 1;
		#endregion

		#region Properties
		public virtual int ID { get { return _id;  } set { _id = value; } }
		#endregion

		#region Contructors
		public BaseObject()
		{
		}
		#endregion
	}
}
