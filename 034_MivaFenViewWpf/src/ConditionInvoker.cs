/*
 * Collection of DomainSet items owned by one PdfVisualDocument. Inserting an item points it at
 * that document and skips the item if it is already present.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View.Wpf;

internal class ConditionInvoker : Collection<DomainSet>
{
    PdfVisualDocument document;

    internal ConditionInvoker(PdfVisualDocument document)
    {
        this.document = document;
    }

    protected override void InsertItem(int index, DomainSet item)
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
