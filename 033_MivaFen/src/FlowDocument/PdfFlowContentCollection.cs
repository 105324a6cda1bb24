/*
 * Holds the ordered flow content items. Its insert, replace, remove and clear overrides pass
 * straight to Collection<T>, and the constructor is internal, so only code in this assembly can
 * create one.
 */
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentCollection : Collection<PdfFlowContent>
    {
        internal PdfFlowContentCollection() : base()
        { }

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
