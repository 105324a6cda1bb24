using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the text search result collection.
    /// </summary>
    public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
    {
        /// <summary>
        /// The collection wraps the given list and does not copy it, so later changes to that list
        /// are seen through the collection.
        /// </summary>
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> list)
            : base(list)
        {
        }
    }
}
