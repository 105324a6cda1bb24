/*
 * Read-only view over the wrapped lines; ReadOnlyCollection wraps the given list without copying
 * it, and only assembly code can build one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Collection of text lines.
    /// </summary>
    public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        internal PdfTextLineCollection(IList<PdfTextLine> list)
            : base(list)
        {
        }
    }
}
