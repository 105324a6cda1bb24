using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a collection of PdfType3Glyph objects.
    /// </summary>
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        private PdfType3Font font;
        private PdfCosDictionary charProcs;

        /// <summary>
        /// The font's CharProcs dictionary is shared and updated on every change, so the glyph list
        /// and CharProcs stay in step.
        /// </summary>
        internal PdfType3GlyphCollection(PdfType3Font font)
        {
            this.font = font;
            this.charProcs = font.CosFont[PdfNames.CharProcs] as PdfCosDictionary;
        }

        /// <summary>
        /// Inserts an element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which newItem should be inserted.</param>
        /// <param name="newItem">The PdfType3Glyph object to insert.</param>
        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);

            // The key is built from the character code, so two glyphs with the same code overwrite
            // each other's procedure.
            string gname = string.Format(ActivatorEditor.ConnectActivity(73614), newItem.ListCondition);
            this.charProcs[gname] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The PdfType3Glyph object to insert.</param>
        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            PdfType3Glyph oldGlyph = this[index];
            base.SetItem(index, newItem);
            this.charProcs.UpdatePane(string.Format(ActivatorEditor.ConnectActivity(73614), oldGlyph.ListCondition));
            string gname = string.Format(ActivatorEditor.ConnectActivity(73614), newItem.ListCondition);
            this.charProcs[gname] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Removes the element at the specified index of the Collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The glyph is read before removal so that its name can still be built afterwards.
            PdfType3Glyph type3Glyph = this[index];
            base.RemoveItem(index);
            string gname = string.Format(ActivatorEditor.ConnectActivity(73614), type3Glyph.ListCondition);
            this.charProcs.UpdatePane(gname);
        }

        /// <summary>
        /// Removes all elements from the Collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Every glyph procedure is cleared along with the list.
            this.charProcs.EnableDevice.Clear();
        }
    }

}
