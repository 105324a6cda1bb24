/*
 * Read-only view over a list of text lines that only code inside the assembly can create.
 */
namespace MivaFen.Content
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public sealed class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        internal PdfTextLineCollection(IList<PdfTextLine> list)
            : base(list)
        {
        }
    }
}
