using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
#if !WPF && !SILVERLIGHT
    /// <summary>
    /// A Collection of PdfTextGlyph class instances.
    /// </summary>
#else
	/// <summary>
	/// A Collection of PdfTextGlyph class instances.
	/// </summary>
#endif
	public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
	{
        internal PdfTextGlyphCollection(IList<PdfTextGlyph> glyphs) : base(glyphs)
        {
        }

        internal void Insert(int i, PdfTextGlyph glyph)
		{
			Items.Insert(i, glyph);
		}

        internal void RemoveAt(int i)
        {
            Items.RemoveAt(i);
        }
    }
}
