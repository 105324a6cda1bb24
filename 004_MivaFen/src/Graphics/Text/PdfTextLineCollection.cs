/*
 * Read-only wrapper over a PdfTextLine list that only this assembly can construct.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Text
{
    public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        internal PdfTextLineCollection(IList<PdfTextLine> lines)
            : base(lines)
        {
        }
    }
}
