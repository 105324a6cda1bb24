/*
 * Holds the views shown for one document: each added view is pointed at that document, and a view
 * already held is skipped.
 */
namespace MivaFen.View.Wpf
{
    internal class PdfViewCollection : System.Collections.ObjectModel.Collection<IPdfView>
    {
        private PdfVisualDocument document;
        internal PdfViewCollection(PdfVisualDocument document)
        {
            this.document = document;
        }

        protected override void InsertItem(int index, IPdfView item)
        {
            if ((object)document != (object)item.Document)
            {
                item.Document = document;
            }
            // Skipped duplicates raise no error and leave Count unchanged.
            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
