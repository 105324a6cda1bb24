/*
 * Holds PdfDocumentView items for one PdfVisualDocument: inserting an item first sets its Document
 * to the collection's document, and an item already present is not added a second time.
 */
using System.Collections.ObjectModel;
using System;

namespace MivaFen.View.Wpf
{
    internal class ServerEventArgs : Collection<PdfDocumentView>
    {
        private PdfVisualDocument document;

        internal ServerEventArgs(PdfVisualDocument document)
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
