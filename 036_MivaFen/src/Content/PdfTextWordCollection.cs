using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the text word collection.
    /// </summary>
    public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
    {
        /// <summary>
        /// The collection wraps the given list and does not copy it.
        /// </summary>
        internal PdfTextWordCollection(IList<PdfTextWord> list)
            : base(list)
        {
        }
    }
}
