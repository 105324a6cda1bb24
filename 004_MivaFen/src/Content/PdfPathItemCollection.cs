/*
 * Wraps a list of path items as a read-only view that only internal code can construct.
 */
using System.Collections.Generic;

namespace MivaFen.Content
{
	public class PdfPathItemCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfPathItem>
	{
		internal PdfPathItemCollection(IList<PdfPathItem> itemsList)
			: base(itemsList)
		{
		}
	}
}
