/*
 * Holds ConditionLayout items for one PdfVisualDocument: inserting an item first sets its Document
 * to the collection's document, and an item already present is not added a second time.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View.Wpf
{
    internal class DatabaseContext : Collection<ConditionLayout>
    {
        private PdfVisualDocument document;

        internal DatabaseContext(PdfVisualDocument document)
        {
            this.document = document;
        }

        protected override void InsertItem(int index, ConditionLayout item)
        {
            if (document != item.Document)
            {
                item.Document = document;
            }
            if (this.IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
