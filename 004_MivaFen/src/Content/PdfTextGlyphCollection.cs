/*
 * Read-only glyph view that internal code can still edit through the wrapped list, as its two
 * methods show.
 */
namespace MivaFen.Content
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using MivaFen.Graphics;

    public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
    {
        internal PdfTextGlyphCollection(IList<PdfTextGlyph> list)
            : base(list)
        {
        }

        /// <summary>
        /// Writes into the supplied list itself, and index must lie from 0 to Count.
        /// </summary>
        internal void FreeDialog(int index, PdfTextGlyph item)
        {
            Items.Insert(index, item);
        }

        internal void OpenNode(int index)
        {
            Items.RemoveAt(index);
        }
    }
}
