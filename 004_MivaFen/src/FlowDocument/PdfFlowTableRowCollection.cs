using System;
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a collection of PdfFlowTableRow objects that compose table.
	/// </summary>
	public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
	{
		private PdfFlowTableContent table;

		internal PdfFlowTableRowCollection(PdfFlowTableContent table)
		{
			this.table = table;
		}

		/// <summary>
		/// Inserts a PdfFlowTableRow in the PdfFlowTableRowCollection at the specified index.
		/// </summary>
		/// <param name="index">Index at which to insert a table row.</param>
		/// <param name="newItem">Represents a table row to add.</param>
		protected override void InsertItem(int index, PdfFlowTableRow newItem)
		{
			// Every inserted or replacing row is bound to this table, so its height getters fall
			// back to the table's values. A null row throws NullReferenceException here.
			newItem.Table = table;
			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Replace a PdfFlowTableRow object at specified index with the PdfFlowTableRow object that in parameter.
		/// </summary>
		/// <param name="index">Index at which to replace table row.</param>
		/// <param name="newItem">A PdfFlowTableRow object that replace PdfFlowTableRow object at specified index.</param>
		protected override void SetItem(int index, PdfFlowTableRow newItem)
		{
			newItem.Table = table;
			base.SetItem(index, newItem);
		}

		/// <summary>
		/// Removes the PdfFlowTableRow object at specified index.
		/// </summary>
		/// <param name="index">Index of the PdfFlowTableRow object to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The row is detached before it leaves the list, while the index still refers to it.
			base[index].Table = null;
			base.RemoveItem(index);
		}

		/// <summary>
		/// Removes all PdfFlowTableRow objects from table.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
		}

		/// <summary>
		/// Creates an instance of a PdfFlowTableRow and adds it to the end of a table.
		/// </summary>
		/// <returns>A PdfFlowTableRow object that was added to the end of a PdfFlowTableRowCollection.</returns>
		public PdfFlowTableRow Add()
		{
			PdfFlowTableRow newRow = new PdfFlowTableRow();
			newRow.Table = table;
			base.Add(newRow);
			return newRow;
		}

		/// <summary>
		/// Creates an instance of a PdfFlowTableRow, add it to the end of the PdfFlowTableRowCollection and populates its cells with contents.
		/// </summary>
		/// <param name="cellContents">Values of cells.</param>
		/// <returns>A PdfFlowTableRow object that was added to the end of a PdfFlowTableRowCollection.</returns>
		public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
		{
			// A null value becomes an empty string cell. Images, forms and other values go through
			// table.CreateCell only when DefaultCell is of the matching type, so they take its
			// formatting; otherwise a plain new cell is built. Flow content is wrapped in a
			// composite cell.
			PdfFlowTableRow row = Add();
			if (cellContents != null)
			{
				bool emptyCellIsPdfFlowTableStringCellContent = table.DefaultCell is PdfFlowTableStringCell;
				bool emptyCellIsPdfFlowTableImageCell = table.DefaultCell is PdfFlowTableImageCell;
				bool emptyCellIsPdfFlowTableFormXObjectCell = table.DefaultCell is PdfFlowTableFormXObjectCell;
				for (int i = 0; i < cellContents.Length; i++)
				{
					if (cellContents[i] == null)
					{
						row.Cells.Add(new PdfFlowTableStringCell());
					}
					else
					{
						if (cellContents[i] is MivaFen.Graphics.PdfImage)
						{
							if (emptyCellIsPdfFlowTableImageCell)
							{
								row.Cells.Add(table.CreateCell(cellContents[i]));
							}
							else
							{
								row.Cells.Add(new PdfFlowTableImageCell(cellContents[i] as MivaFen.Graphics.PdfImage));
							}
						}
						else if (cellContents[i] is MivaFen.Graphics.PdfFormXObject)
						{
							if (emptyCellIsPdfFlowTableFormXObjectCell)
							{
								row.Cells.Add(table.CreateCell(cellContents[i]));
							}
							else
							{
								row.Cells.Add(new PdfFlowTableFormXObjectCell(cellContents[i] as MivaFen.Graphics.PdfFormXObject));
							}
						}
						else if (cellContents[i] is PdfFlowTableCell)
						{
							// A given cell is added as is, not cloned, so the caller's object
							// belongs to this row.
							row.Cells.Add(cellContents[i] as PdfFlowTableCell);
						}
						else if (cellContents[i] is PdfFlowContent)
						{
							PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
							cell.Content.Add(cellContents[i] as PdfFlowContent);
							row.Cells.Add(cell);
						}
						else
						{
							if (emptyCellIsPdfFlowTableStringCellContent)
							{
								row.Cells.Add(table.CreateCell(cellContents[i]));
							}
							else
							{
								row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
							}
						}
					}
				}
			}
			return row;
		}
	}
}
