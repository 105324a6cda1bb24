/*
 * Declares two plain data holders: one pairs an owner and a data FormToken with a type character
 * and a label, the other keeps five doubles; neither does more than store what callers assign.
 */
namespace MivaFen.Inspector {
	using System.Diagnostics;
	internal class DialogAttribute
	{
		/// <summary>
		/// Type and Label stay at the null character and null until a caller sets them.
		/// </summary>
		public DialogAttribute(FormToken owner, FormToken data)
		{
			Owner = owner;
			Data = data;
		}
		/// <summary>
		/// Hiding each backing field keeps the debugger showing just the property, so values don't
		/// appear twice.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FormToken owner;
		public FormToken Owner { get { return owner; } set { owner = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FormToken data;
		public FormToken Data { get { return data; } set { data = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char type;
		public char Type { get { return type; } set { type = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string label;
		public string Label { get { return label; } set { label = value; } }
	}
	internal class IconDictionary
	{
		public IconDictionary()
		{
		}
		/// <summary>
		/// All five fields start at zero because the constructor assigns nothing.
		/// </summary>
		internal double logID;
		internal double firstContainer;
		internal double nodeInstance;
		internal double valuesID;
		internal double windowList;
	}
}
