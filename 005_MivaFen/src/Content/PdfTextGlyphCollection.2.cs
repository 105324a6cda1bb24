using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represent a readonly collection of PDF text glyphes.
    /// </summary>
    public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through.
        /// </summary>
        internal PdfTextGlyphCollection(IList<PdfTextGlyph> glyphs)
            : base(glyphs)
        {
        }

        /// <summary>
        /// Replaces the glyph at index in place, bypassing the read-only wrapper; index must be
        /// within range.
        /// </summary>
        internal void JoinSymbol(int index, PdfTextGlyph glyph)
        {
            this.Items[index] = glyph;
        }
    }
}
