using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Collection of PdfTextGlyph objects.
	/// </summary>
	public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
	{
		#region Internal constructors

		/// <summary>
		/// Creates instance of PdfTextGlyphCollection class.
		/// </summary>
		internal PdfTextGlyphCollection(IList<PdfTextGlyph> glyphList) : base(glyphList)
		{
		}

		#endregion Internal constructors

		#region Internal methods

		/// <summary>
		/// Inserts a glyph at the specified index.
		/// </summary>
		internal void InsertGlyph(Int32 index, PdfTextGlyph glyph)
		{
			// Items is the wrapped list itself, so an insert made here is seen by every reader of
			// the collection. It throws if the wrapped list is fixed-size.
			this.Items.Insert(index, glyph);
		}

		/// <summary>
		/// Removes one glyph.
		/// </summary>
		internal void RemoveGlyphAt(Int32 index)
		{
			// Removing an entry shifts every later glyph down by one index.
			this.Items.RemoveAt(index);
		}

		#endregion Internal methods
	}
}
