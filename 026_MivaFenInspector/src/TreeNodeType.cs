using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The items of a path (as 002's PdfPathItemCollection).
	/// </summary>
	public class TreeNodeType : ReadOnlyCollection<SelectionInvoker>
	{
		internal TreeNodeType(IList<SelectionInvoker> lineAvailable)
			: base(lineAvailable)
		{
		}
	}
}
