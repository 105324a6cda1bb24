/*
 * Keeps a list of PdfDocumentView items without duplicates, each pointing at the owning document.
 * Every insert, Add included, first reassigns the item's Document to the owner; an item already in
 * the list is then silently skipped.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View.Wpf
{
    internal class ProcessToken : Collection<PdfDocumentView>
    {
        private PdfVisualDocument document;

        internal ProcessToken(PdfVisualDocument document)
        {
            this.document = document;
        }


        protected override void InsertItem(int index, PdfDocumentView item)
        {
            if (this.document != item.Document)
            {
                item.Document = this.document;
            }

            if (this.IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
