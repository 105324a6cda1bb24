/*
 * Wraps a glyph list as a read-only collection for public callers, while internal code can still
 * insert or remove glyphs through the wrapped list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// class PdfTextGlyphCollection.
	/// Represent immutable collection of PdfTextGlyph objects.
	/// </summary>
	public sealed class PdfTextGlyphCollection: ReadOnlyCollection<PdfTextGlyph>
	{
		internal PdfTextGlyphCollection(IList<PdfTextGlyph> glyphs): base(glyphs)
		{	

		}

		internal void InsertGlyph(int index, PdfTextGlyph glyph)
		{
			// Items is the wrapped list itself, so edits show to every holder of that list;
			// wrapping an array makes this throw NotSupportedException.
			this.Items.Insert(index, glyph);
		}

		internal void RemoveGlyphAt(int index)
		{
			this.Items.RemoveAt(index);
		}

	}
}
