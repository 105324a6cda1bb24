using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Read only collection of text lines
    /// </summary>
    public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        /// <summary>
        /// Initializes a new instance of the PdfTextLineCollection class.
        /// </summary>
        /// <param name="lines">The text lines</param>
        internal PdfTextLineCollection(IList<PdfTextLine> lines)
            : base(lines)
        { }
    }
}
