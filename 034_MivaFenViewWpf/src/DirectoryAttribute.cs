/*
 * Collection of PdfDocumentView items tied to one PdfVisualDocument. Inserting a view reassigns
 * its Document to that owner, then ignores the view if it is already present.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View.Wpf;

internal class DirectoryAttribute : Collection<PdfDocumentView>
{
    private PdfVisualDocument document;

    internal DirectoryAttribute(PdfVisualDocument document)
    {
        this.document = document;
    }

    protected override void InsertItem(int index, PdfDocumentView item)
    {
        if (document != item.Document)
        {
            item.Document = document;
        }
        if (IndexOf(item) == -1)
        {
            base.InsertItem(index, item);
        }
    }
}
