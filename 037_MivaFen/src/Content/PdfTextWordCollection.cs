using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a collection of PDF text words.
    /// </summary>
    public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
    {
        /// <summary>
        /// Wraps the given list without copying it.
        /// </summary>
        internal PdfTextWordCollection(IList<PdfTextWord> words)
            : base(words)
        {
        }
    }
}
