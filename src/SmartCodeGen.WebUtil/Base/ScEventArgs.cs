using System;
using System.Collections;

namespace SmartCodeGen.WebUtil.Base
{
	/// <summary>
	/// This object is passed in the EventArgs of the WebForm Pipeline Event Handler.
	/// </summary>
	public class ScEventArgs : EventArgs
	{
		/// <summary>
		/// Named entries such as "control" and "profile" that the pipeline handlers read.
		/// </summary>
		public Hashtable Item;

		public ScEventArgs(Hashtable item)
		{
			this.Item = item;
		}
	}
}
