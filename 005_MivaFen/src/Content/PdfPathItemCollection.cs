/*
 * Gives a read-only view over the path items of a path visual object, and only library code can
 * create it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents PdfPathItemCollection.
    /// </summary>
    public class PdfPathItemCollection : ReadOnlyCollection<PdfPathItem>
    {
        /// <summary>
        /// The list is wrapped, not copied, so later changes to it show through this view.
        /// </summary>
        internal PdfPathItemCollection(IList<PdfPathItem> list)
            : base(list)
        { }
    }
}
