/*
 * A List of ComponentEventArgs with only a parameterless constructor and no added members.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class LineInvoker : List<ComponentEventArgs>
	{
		internal LineInvoker() : base() {}
	}
}
