using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a collection of visual image objects.
    /// </summary>
    public class PdfVisualImageCollection : ReadOnlyCollection<PdfVisualImage>
    {
        /// <summary>
        /// Wraps the given list without copying it; only the library can create one.
        /// </summary>
        internal PdfVisualImageCollection(IList<PdfVisualImage> list) : base(list)
        {
        }
    }
}
