using System.Collections.ObjectModel;
using MivaFen.Graphics;
namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a collection of PdfFlowTableRow.
    /// </summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        private PdfFlowTableContent m_table;

        internal PdfFlowTableRowCollection(PdfFlowTableContent table)
        {
            m_table = table;
        }

        /// <summary>
        /// Inserts a row at the specified index and assigns it to the table.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newItem"></param>
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = m_table;

            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Replaces the row at the specified index and assigns it to the table.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newItem"></param>
        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = m_table;

            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes the row at the specified index and detaches it from the table.
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            // Detaches the row before it leaves the list, while the index is still valid.
            base[index].Table = null;

            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all rows from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Unlike RemoveItem, rows removed by Clear keep their Table reference.
            base.ClearItems();
        }

        /// <summary>
        /// Creates a PdfFlowTableRow and adds it to the current table content.
        /// </summary>
        public PdfFlowTableRow Add()
        {
            PdfFlowTableRow row = new PdfFlowTableRow();
            row.Table = m_table;

            base.Add(row);

            return row;
        }

        /// <summary>
        /// Creates a PdfFlowTableRow with the specified cell contents and adds it to the table content.
        /// </summary>
        /// <param name="cellContents"></param>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            // The row is added to the collection before its cells are filled in.
            PdfFlowTableRow row = this.Add();

            if(cellContents != null)
            {
                // The table's default cell type decides whether matching values go through
                // CreateCell, which may apply the table's default cell settings.
                bool isText = m_table.DefaultCell is PdfFlowTableStringCell;
                bool isImage = m_table.DefaultCell is PdfFlowTableImageCell;
                bool isFromXObject = m_table.DefaultCell is PdfFlowTableFormXObjectCell;

                for(int i = 0; i < cellContents.Length; i++)
                {
                    if(cellContents[i] == null)
                    {
                        // Null entries become empty string cells here, so column positions stay as
                        // given, unlike the row constructor.
                        row.Cells.Add(new PdfFlowTableStringCell());
                    }
                    else if(cellContents[i] is PdfImage)
                    {
                        if (isImage)
                        {
                            row.Cells.Add(m_table.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFormXObject)
                    {
                        if (isFromXObject)
                        {
                            row.Cells.Add(m_table.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFlowTableCell)
                    {
                        // A ready-made cell is added as is, not cloned, so adding it twice shares
                        // one instance.
                        row.Cells.Add(cellContents[i] as PdfFlowTableCell);
                    }
                    else if (cellContents[i] is PdfFlowContent)
                    {
                        PdfFlowTableCompositeCell flowtablecompositecell = new PdfFlowTableCompositeCell();
                        flowtablecompositecell.Content.Add(cellContents[i] as PdfFlowContent);
                        row.Cells.Add(flowtablecompositecell);
                    }
                    else if (isText)
                    {
                        row.Cells.Add(m_table.CreateCell(cellContents[i]));
                    }
                    else
                    {
                        // Values of other types are shown as their ToString text when the default
                        // cell is not a string cell.
                        row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }

            return row;
        }
    }
}
