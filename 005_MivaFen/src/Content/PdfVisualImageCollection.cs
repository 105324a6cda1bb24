using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace MivaFen.Content
{
    /// <summary>
    /// Represents the collection of the <see cref="PdfVisualImage"/> components.
    /// </summary>
    public class PdfVisualImageCollection : ReadOnlyCollection<PdfVisualImage>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through.
        /// </summary>
        internal PdfVisualImageCollection(IList<PdfVisualImage> list) : base(list) {}
    }
}
