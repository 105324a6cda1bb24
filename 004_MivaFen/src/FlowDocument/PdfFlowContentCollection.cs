/*
 * Ordered list of flow content blocks; the overridden insert, set, remove and clear methods only
 * delegate to Collection<PdfFlowContent>.
 */
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument {
    /// <summary>
    /// Represents collection of PDF flow content.
    /// </summary>
    public class PdfFlowContentCollection : Collection<PdfFlowContent> {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create the collection.
        /// </summary>
        internal PdfFlowContentCollection() {
        }

        protected override void InsertItem(int index, PdfFlowContent newItem) {
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, PdfFlowContent newItem) {
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index) {
            base.RemoveItem(index);
        }

        protected override void ClearItems() {
            base.ClearItems();
        }
    }
}
