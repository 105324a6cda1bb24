using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable collection of glyphs within text fragment in a PDF Page or XObject Form.
	/// </summary>
	public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
	{
		internal PdfTextGlyphCollection(IList<PdfTextGlyph> items)
			: base(items)
		{
		}

		/// <summary>
		/// These write straight to the wrapped list, so internal code can edit the collection even
		/// though its public view is read-only.
		/// </summary>
		internal void Insert(int index, PdfTextGlyph item)
		{
			Items.Insert(index, item);
		}

		internal void RemoveAt(int index)
		{
			Items.RemoveAt(index);
		}
	}
}
