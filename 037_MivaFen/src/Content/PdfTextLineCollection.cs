using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a collection of PDF text lines.
    /// </summary>
    public sealed class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        /// <summary>
        /// Wraps the given list without copying, so changes to that list show through.
        /// </summary>
        internal PdfTextLineCollection(IList<PdfTextLine> lines)
            : base(lines)
        {
        }
    }
}
