/*
 * Keeps the glyph list and the font's CharProcs dictionary in step. Each insert or replace stores
 * the glyph's content stream under a key built from its byte code, removal deletes that key, and
 * clearing empties the dictionary. The dictionary is fetched once from the font at construction,
 * so CharProcs must already be in place when the collection is created.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        #region Private Fields
        private PdfType3Font font;
        private PdfCosDictionary charProcs;
        #endregion

        #region Internal Constructors
        internal PdfType3GlyphCollection(PdfType3Font font)
        {
            this.font = font;
            this.charProcs = font.CosFont[PdfNames.CharProcs] as PdfCosDictionary;
        }
        #endregion

        #region Protected Methods
        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);

            string key;
            // The key is a slash plus two lowercase hex digits, so code 65 gives "/41", matching
            // the names that CreateEncoding writes into the Differences array. A second glyph with
            // the same code replaces the earlier stream under that key, while both glyphs stay in
            // the list.
            key = string.Format("/{0:x02}", newItem.ProcessDirectory);
            this.charProcs[key] = newItem.ContentStreamContainer;
        }

        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);

            string key;
            key = string.Format("/{0:x02}", newItem.ProcessDirectory);
            this.charProcs[key] = newItem.ContentStreamContainer;
        }

        protected override void RemoveItem(int index)
        {
            // The glyph is read before the base removal, because after it the index refers to the
            // next item.
            PdfType3Glyph glyph = this[index];
            base.RemoveItem(index);

            string key = string.Format("/{0:x02}", glyph.ProcessDirectory);
            this.charProcs.SaveConfig(key);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            this.charProcs.JoinResource.Clear();
        }
        #endregion
    }
}
