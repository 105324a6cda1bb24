/*
 * Base for handlers that hold a string returned by ToString; CheckNode and OrderMenuItem throw
 * NotSupportedException unless a subclass overrides them.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DiskStream : AssistantContext
	{
		protected string parentFilter;

		internal DiskStream(string activeOptions)
		{
			this.parentFilter = activeOptions;
		}

		public virtual bool CheckNode(SelectionEditor activeOptions)
		{
			throw new NotSupportedException();
		}

		public virtual bool OrderMenuItem(AssemblySettings activeOptions)
		{
			throw new NotSupportedException();
		}

		public override string ToString()
		{
			return this.parentFilter;
		}
	}
}
