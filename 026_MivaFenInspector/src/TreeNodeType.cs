using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The items of a path.
	/// </summary>
	public class TreeNodeType : ReadOnlyCollection<SelectionInvoker>
	{
		internal TreeNodeType(IList<SelectionInvoker> lineAvailable)
			: base(lineAvailable)
		{
		}
	}
}
