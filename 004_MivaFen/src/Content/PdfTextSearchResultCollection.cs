/*
 * Read-only view over search results that only code inside the assembly can build, passing in the
 * list to wrap.
 */
namespace MivaFen.Content
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
    {
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> list)
            : base(list)
        {
        }
    }
}
