using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Type 3 glyph collection.
    /// </summary>
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        #region Fields

        private PdfType3Font font;
        private PdfCosDictionary charProcs;

        #endregion

        #region Construction

        internal PdfType3GlyphCollection(PdfType3Font font)
        {
            this.font = font;
            charProcs = font.CosFont[PdfNames.CharProcs] as PdfCosDictionary;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Inserts element to collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);

            // The name is built from the character code, so glyphs with the same code replace each
            // other's entry in CharProcs, even when both stay in the list.
            string glyphName = string.Format(ClientSettings.CloneDirectory(70156), newItem.ViewDomain);
            charProcs[glyphName] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Sets element to collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);

            string glyphName = string.Format(ClientSettings.CloneDirectory(70156), newItem.ViewDomain);
            charProcs[glyphName] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Removes the element.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);

            string glyphName = string.Format(ClientSettings.CloneDirectory(70156), item.ViewDomain);
            // Removing a glyph deletes the CharProcs entry for its code even if another glyph in
            // the list has the same code.
            charProcs.FindDeployment(glyphName);
        }

        /// <summary>
        /// Clears elements in collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // All CharProcs entries are cleared, including any that were added to the dictionary
            // directly and not through this collection.
            charProcs.UncheckDomain.Clear();
        }
        #endregion
    }
}
