/*
 * Keeps each row's Table back-reference in step with membership: rows get the owning table when
 * inserted or set, and lose it when removed or cleared. Add and AddRowWithCells create rows.
 * AddRowWithCells turns each value into a cell whose type is chosen from the value's runtime type
 * and the table's default cell.
 */
using System.Collections.ObjectModel;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>Represents a collection of PdfFlowTableRow.</summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        #region Fields
        /// <summary>
        /// Owning table, given to every row that is inserted.
        /// </summary>
        private PdfFlowTableContent parent;
        #endregion

        #region Internal constructors
        internal PdfFlowTableRowCollection(PdfFlowTableContent parent)
        {
            this.parent = parent;
        }
        #endregion

        #region Methods
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            // Assigned before the base insert, so the row's height limits can fall back to the
            // table as soon as it is in the collection.
            newItem.Table = parent;
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = parent;
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            // The removed row is detached from the table.
            this[index].Table = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Null rows are skipped when detaching.
            for (int i = 0; i < Count; i++)
            {
                if (this[i] != null)
                {
                    this[i].Table = null;
                }
            }

            base.ClearItems();
        }

        /// <summary>Adds a new table row to the table.</summary>
        public PdfFlowTableRow Add()
        {
            PdfFlowTableRow flowTableRow = new PdfFlowTableRow();
            // Table is set here and again by InsertItem through Add.
            flowTableRow.Table = parent;
            Add(flowTableRow);
            return flowTableRow;
        }

        /// <summary>Adds a new table row to the table with specified cells.</summary>
        /// <param name="cellContents">The contents of the cells.</param>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            PdfFlowTableRow flowTableRow = Add();

            if (cellContents != null)
            {
                // The default cell's kind decides whether values of that kind go through
                // parent.CreateCell or get a plain new cell.
                bool isStringCell = parent.DefaultCell is PdfFlowTableStringCell;
                bool isImageCell = parent.DefaultCell is PdfFlowTableImageCell;
                bool isFormXObject = parent.DefaultCell is PdfFlowTableFormXObjectCell;
                for (int i = 0; i < cellContents.Length; i++)
                {
                    // A null value still takes a column, as an empty string cell, so later values
                    // keep their positions.
                    if (cellContents[i] == null)
                    {
                        flowTableRow.Cells.Add(new PdfFlowTableStringCell());
                    }
                    else if (cellContents[i] is PdfImage)
                    {
                        if (isImageCell)
                        {
                            flowTableRow.Cells.Add(parent.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            flowTableRow.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFormXObject)
                    {
                        if (isFormXObject)
                        {
                            flowTableRow.Cells.Add(parent.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            flowTableRow.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFlowTableCell)
                    {
                        // Ready-made cells are added unchanged.
                        flowTableRow.Cells.Add(cellContents[i] as PdfFlowTableCell);
                    }
                    else if (cellContents[i] is PdfFlowContent)
                    {
                        // Other flow content is wrapped in a new composite cell.
                        PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
                        cell.Content.Add(cellContents[i] as PdfFlowContent);
                        flowTableRow.Cells.Add(cell);
                    }
                    else if (isStringCell)
                    {
                        // Any other value becomes a string cell, through CreateCell when the
                        // default cell is a string cell and otherwise from its ToString.
                        flowTableRow.Cells.Add(parent.CreateCell(cellContents[i]));
                    }
                    else
                    {
                        flowTableRow.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }

            return flowTableRow;
        }
        #endregion
    }
}
