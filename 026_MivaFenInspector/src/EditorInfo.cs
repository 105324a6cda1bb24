using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The matches MethodInvoker.HidePartition finds for a searched text.
	/// </summary>
	public sealed class EditorInfo : ReadOnlyCollection<MethodSite>
	{
		internal EditorInfo(IList<MethodSite> list) : base(list)
		{
		}
	}
}
