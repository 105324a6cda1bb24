/*
 * Wraps a glyph list in a read-only public view while letting internal code insert and remove
 * glyphs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a collection of PDF text glyphs.
    /// </summary>
    public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
    {
        internal PdfTextGlyphCollection(IList<PdfTextGlyph> glyphs)
            : base(glyphs)
        {
        }

        /// <summary>
        /// The wrapped list itself is changed, so any holder of it sees the edit.
        /// </summary>
        internal void Insert(int index, PdfTextGlyph glyph)
        {
            this.Items.Insert(index, glyph);
        }

        internal void RemoveAt(int index)
        {
            this.Items.RemoveAt(index);
        }
    }
}
