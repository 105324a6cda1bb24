using System.Linq;
using System.Collections.ObjectModel;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents <see cref="PdfFlowTableRow"/> collection of the <see cref="PdfFlowTableContent"/>.
    /// </summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        PdfFlowTableContent table;

        internal PdfFlowTableRowCollection(PdfFlowTableContent table)
        {
            this.table = table;
        }

        /// <summary>
        /// Initializes new <see cref="PdfFlowTableRow"/> and adds it to the end of the collection.
        /// </summary>
        /// <returns>Initialized <see cref="PdfFlowTableRow"/>.</returns>
        public PdfFlowTableRow Add()
        {
            PdfFlowTableRow result = new PdfFlowTableRow();
            result.Table = this.table;
            base.Add(result);
            return result;
        }

        /// <summary>
        /// Initializes new <see cref="PdfFlowTableRow"/>, adds specified cells and adds it to the end of the collection.
        /// </summary>
        /// <returns>Initialized <see cref="PdfFlowTableRow"/>.</returns>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            // Each item becomes a cell chosen by its type. Images, forms and other values go
            // through the table's CreateCell only when the table's DefaultCell is of the matching
            // kind, and otherwise get a plain cell of that type.
            PdfFlowTableRow result = this.Add();
            if (cellContents != null)
            {
                bool isStringCell = this.table.DefaultCell is PdfFlowTableStringCell;
                bool isImageCell = this.table.DefaultCell is PdfFlowTableImageCell;
                bool isXObjectCell = this.table.DefaultCell is PdfFlowTableFormXObjectCell;
                for (int c = 0; c < cellContents.Length; c++)
                {
                    if (cellContents[c] == null)
                    {
                        // A null item gives an empty text cell, so cell positions line up with the
                        // arguments, unlike in the row constructor.
                        result.Cells.Add(new PdfFlowTableStringCell());
                    }
                    else if (cellContents[c] is PdfImage)
                    {
                        if (isImageCell)
                        {
                            result.Cells.Add(this.table.CreateCell(cellContents[c]));
                        }
                        else
                        {
                            result.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[c]));
                        }
                    }
                    else if (cellContents[c] is PdfFormXObject)
                    {
                        if (isXObjectCell)
                        {
                            result.Cells.Add(this.table.CreateCell(cellContents[c]));
                        }
                        else
                        {
                            result.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[c]));
                        }
                    }
                    else if (cellContents[c] is PdfFlowTableCell)
                    {
                        // Existing cells and flow content are added as they are, not copied.
                        result.Cells.Add(cellContents[c] as PdfFlowTableCell);
                    }
                    else if (cellContents[c] is PdfFlowContent)
                    {
                        PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
                        cell.Content.Add(cellContents[c] as PdfFlowContent);
                        result.Cells.Add(cell);
                    }
                    else if(isStringCell)
                    {
                        result.Cells.Add(this.table.CreateCell(cellContents[c]));
                    }
                    else
                    {
                        result.Cells.Add(new PdfFlowTableStringCell(cellContents[c].ToString()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index"><see cref="PdfFlowTableCell"/> collection index.</param>
        /// <param name="newItem"><see cref="PdfFlowTableCell"/> object.</param>
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = this.table;
            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index"><see cref="PdfFlowTableCell"/> collection index.</param>
        /// <param name="newItem"><see cref="PdfFlowTableRow"/> object.</param>
        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = this.table;
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index"><see cref="PdfFlowTableRow"/> collection index.</param>
        protected override void RemoveItem(int index)
        {
            // The reference is cleared before removal so a detached row stops inheriting the
            // table's height limits.
            this[index].Table = null;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Rows cleared here keep their Table reference; only RemoveItem clears it.
            base.ClearItems();
        }

    }
}
