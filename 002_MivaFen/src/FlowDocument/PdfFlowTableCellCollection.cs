using System;
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents collection of PDF flow document table cells.
    /// </summary>
    public class PdfFlowTableCellCollection : Collection<PdfFlowTableCell>
    {
        private PdfFlowTableRow _row;

        internal PdfFlowTableCellCollection(PdfFlowTableRow row)
        {
            _row = row;
        }

        /// <summary>
        /// Adds PDF flow document table cell.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">PDF flow document table cell.</param>
        protected override void InsertItem(int index, PdfFlowTableCell newItem)
        {
            // A null cell is still stored, but it gets no owner.
            if (newItem != null)
            {
                newItem.Row = _row;
            }

            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Sets PDF flow document table cell.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">PDF flow document table cell.</param>
        protected override void SetItem(int index, PdfFlowTableCell newItem)
        {
            // Unlike InsertItem, this does not guard against null and throws on a null cell. The
            // replaced cell keeps its Row reference.
            newItem.Row = _row;
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes PDF flow document table cell.
        /// </summary>
        /// <param name="index">Index.</param>
        protected override void RemoveItem(int index)
        {
            // Detaches the owner first, so the removed cell no longer resolves table borders or
            // backgrounds.
            base[index].Row = null;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Clears all cells.
        /// </summary>
        protected override void ClearItems()
        {
            // Cleared cells keep their Row reference, unlike cells removed one at a time.
            base.ClearItems();
        }
    }
}
