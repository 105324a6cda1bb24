/*
 * Read-only view over a list of words, built only from inside the assembly.
 */
namespace MivaFen.Content
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
    {
        internal PdfTextWordCollection(IList<PdfTextWord> list)
            : base(list)
        {
        }
    }
}
