using System;
using System.Globalization;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents collection of type3 font glyphs.
    /// </summary>
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        private PdfType3Font _font;
        private PdfCosDictionary _charProcs;

        /// <summary>
        /// The font must already hold a CharProcs dictionary, which the PdfType3Font constructor
        /// creates.
        /// </summary>
        internal PdfType3GlyphCollection(PdfType3Font font)
        {
            _font = font;

            _charProcs = (font.CosFont[PdfNames.CharProcs] as PdfCosDictionary);
        }

        /// <summary>
        /// Inserts a glyph to the specified position in the font.
        /// </summary>
        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);

            // Key format matches the Encoding Differences names, so the glyph is found by its char
            // code; a second glyph with the same code replaces the first in CharProcs.
            string codePoint = String.Format(CultureInfo.InvariantCulture, "g{0:X2}", newItem.CharCode);

            _charProcs[codePoint] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Sets the glyph value at the specified position in the font.
        /// </summary>
        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);

            string codePoint = String.Format(CultureInfo.InvariantCulture, "g{0:X2}", newItem.CharCode);

            _charProcs[codePoint] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Removes the glyph at the specified position.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            // Read before removal, because the name comes from the removed glyph's code.
            PdfType3Glyph glyph = base[index];

            base.RemoveItem(index);

            // If another glyph with the same code is still in the collection, its CharProcs entry
            // is removed as well.
            string codePoint = String.Format(CultureInfo.InvariantCulture, "g{0:X2}", glyph.CharCode);

            _charProcs.BuildActivator(codePoint);
        }

        /// <summary>
        /// Removes all glyphs from the font.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Empties CharProcs so no glyph stream stays after the collection is cleared.
            _charProcs.CloseFunction.Clear();
        }
    }
}
