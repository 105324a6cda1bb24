using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable collection of search result in a PDF Page or XObject Form.
	/// </summary>
	public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
	{
		/// <summary>
		/// Wraps the given list without copying it.
		/// </summary>
		internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> items)
			: base(items)
		{
		}
	}
}
