/*
 * Holds an ordered list of flow contents that only code in the same assembly can create, since the
 * constructor is internal. Each insert, replace, remove and clear override passes straight to the
 * base Collection behaviour and adds no checks.
 */
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a collection of <see cref="PdfFlowContent"/>s.
    /// </summary>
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
