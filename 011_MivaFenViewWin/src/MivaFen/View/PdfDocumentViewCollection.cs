using System.Collections.ObjectModel;

namespace MivaFen.View
{
    /// <summary>
    /// Represents PDF document views collection.
    /// </summary>
    public class PdfDocumentViewCollection : Collection<PdfDocumentView>
    {
        private PdfVisualDocument document;

        internal PdfDocumentViewCollection(PdfVisualDocument text)
        {
            this.document = text;
        }

        /// <summary>
        /// Inserts an element into the System.Collections.ObjectModel.Collection(Of T) at the specified index. (Inherited from Collection<T>.)
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert. The value can be null for reference types.</param>
        protected override void InsertItem(int index, PdfDocumentView item)
        {
            // Every inserted view is rebound to this collection's document; a null item throws
            // here.
            if (this.document != item.Document)
            {
                item.Document = this.document;
            }

            // Duplicates are ignored silently, so Add can leave Count unchanged.
            if (this.IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
