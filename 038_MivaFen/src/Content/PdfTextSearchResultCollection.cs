using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
#if !WPF && !SILVERLIGHT
    /// <summary>
    /// A collection of PdfTextSearchResult class instances.
    /// </summary>
#else
	/// <summary>
	/// A collection of PdfTextSearchResult class instances.
	/// </summary>
#endif
	public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
	{
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> results) : base(results)
        {
        }
    }
}
