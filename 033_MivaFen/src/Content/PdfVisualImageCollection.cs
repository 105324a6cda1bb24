using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a collection of PdfVisualImage objects.
    /// </summary>
    public class PdfVisualImageCollection : ReadOnlyCollection<PdfVisualImage>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through this
        /// read-only view.
        /// </summary>
        internal PdfVisualImageCollection(IList<PdfVisualImage> list)
            : base(list)
        {
        }
    }
}
