using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the path item collection.
    /// </summary>
    public class PdfPathItemCollection : ReadOnlyCollection<PdfPathItem>
    {
        /// <summary>
        /// The collection wraps the given list and does not copy it.
        /// </summary>
        internal PdfPathItemCollection(IList<PdfPathItem> list)
            : base(list)
        {
        }
    }
}
