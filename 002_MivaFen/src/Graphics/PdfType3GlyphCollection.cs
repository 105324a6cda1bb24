/*
 * Mirrors the glyph list into the font's CharProcs dictionary. Each glyph's stream is stored under
 * "/" plus its code in two lowercase hex digits, matching the encoding names. Entries are keyed by
 * code, not by position, so list order does not affect the font.
 */
namespace MivaFen.Graphics
{
	using System.Collections.ObjectModel;
	using Core;
	using Core.Cos;
	public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
	{
		internal PdfType3GlyphCollection(PdfType3Font font)
		{
			this.font = font;
			// CharProcs is captured once from the font when the collection is built.
			charProcs = font.FontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
		}
		protected override void InsertItem(int index, PdfType3Glyph newItem)
		{
			base.InsertItem(index, newItem);
			var internalGlyphName = string.Format("/{0:x02}", newItem.CharCode);
			// Adding a second glyph with the same code, e.g. 65 as /41, overwrites the earlier
			// stream, and removing either glyph later deletes the shared key.
			charProcs[internalGlyphName] = newItem.ContentStreamContainer;
		}
		protected override void SetItem(int index, PdfType3Glyph newItem)
		{
			var oldItem = this[index];
			base.SetItem(index, newItem);
			// The old key is removed before the new one is written, so replacing a glyph with one
			// of the same code still leaves an entry.
			charProcs.RemoveKey(string.Format("/{0:x02}", oldItem.CharCode));
			var internalGlyphName = string.Format("/{0:x02}", newItem.CharCode);
			charProcs[internalGlyphName] = newItem.ContentStreamContainer;
		}
		protected override void RemoveItem(int index)
		{
			var item = this[index] as PdfType3Glyph;
			base.RemoveItem(index);
			var internalGlyphName = string.Format("/{0:x02}", item.CharCode);
			charProcs.RemoveKey(internalGlyphName);
		}
		protected override void ClearItems()
		{
			base.ClearItems();
			// All CharProcs entries are removed, including any not added through this collection.
			charProcs.Objects.Clear();
		}
		PdfType3Font font;
		PdfCosDictionary charProcs;
	}
}
