using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The text blocks MethodInvoker.JoinEmulator finds on a page, in reading order.
	/// </summary>
	public sealed class DeviceToken : ReadOnlyCollection<SymbolInvoker>
	{
		internal DeviceToken(IList<SymbolInvoker> list) : base(list)
		{
		}
	}
}
