/*
 * Read-only view over the given list; ReadOnlyCollection wraps rather than copies it, so later
 * changes to that list show through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Collection of PdfPathItem objects.
	/// </summary>
	public class PdfPathItemCollection : ReadOnlyCollection<PdfPathItem>
	{
		#region Internal constructors

		internal PdfPathItemCollection(IList<PdfPathItem> items) : base(items)
		{
		}

		#endregion Internal constructors
	}
}
