using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Representation of a collection of PDF text search results.
    /// </summary>
    public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
    {
        /// <summary>
        /// Wraps the given list without copying it.
        /// </summary>
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> searchResults)
            : base(searchResults)
        {
        }
    }
}
