using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The hyperlinks MethodInvoker.CopyLine finds on a page.
	/// </summary>
	public sealed class LineResolver : ReadOnlyCollection<RegistryType>
	{
		internal LineResolver(IList<RegistryType> list) : base(list)
		{
		}
	}
}
