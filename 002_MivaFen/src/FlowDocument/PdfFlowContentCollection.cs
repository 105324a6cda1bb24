/*
 * Collection of flow content items. Its overrides only pass each insert, replace, remove and clear
 * on to Collection<T>, so it behaves like that base class. The internal constructor keeps creation
 * inside the library's assembly.
 */
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentCollection : Collection<PdfFlowContent>
    {
        internal PdfFlowContentCollection()
        {
        }

        protected override void InsertItem(int index, PdfFlowContent newItem)
        {
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, PdfFlowContent newItem)
        {
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }
    }
}
