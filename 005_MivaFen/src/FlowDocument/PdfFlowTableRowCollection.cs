using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a collection of table rows.
	/// </summary>
	public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
	{
		PdfFlowTableContent _table;

		internal PdfFlowTableRowCollection(PdfFlowTableContent table)
		{
			_table = table;
		}

		protected override void InsertItem(int index, PdfFlowTableRow newItem)
		{
			// Inserting or replacing a row always sets its Table, so MinHeight and MaxHeight fall
			// back to this table.
			newItem.Table = _table;
			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfFlowTableRow newItem)
		{
			newItem.Table = _table;
			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			// A removed row drops its table link. ClearItems does not do this, so rows that are
			// cleared keep the reference.
			this[index].Table = null;
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}

		/// <summary>
		/// Adds the row to the collection.
		/// </summary>
		public PdfFlowTableRow Add()
		{
			PdfFlowTableRow row = new PdfFlowTableRow();
			// Setting Table here is redundant because InsertItem also sets it. This call also
			// requires a non-null table.
			row.Table = _table;
			this.Add(row);
			return row;
		}

		/// <summary>
		/// Adds the row with specified cells to the collection.
		/// </summary>
		/// <param name="cellContents">Each class instance corresponds to the new table cell instance. Supported classes include: PdfImage, PdfFormXObject, PdfFlowTableCell and PdfFlowContent. The other class instances are converted to the string.</param>
		public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
		{
			PdfFlowTableRow row = Add();

			if (cellContents != null)
			{
				// When the table's default cell is of the matching kind, CreateCell is used so the
				// default styling applies. Otherwise a plain cell of that kind is created.
				bool stringtype = _table.DefaultCell is PdfFlowTableStringCell;
				bool imagetype = _table.DefaultCell is PdfFlowTableImageCell;
				bool xobjecttype = _table.DefaultCell is PdfFlowTableFormXObjectCell;

				for (int i = 0; i < cellContents.Length; i++)
				{
					// A null entry still takes up a column as an empty string cell, unlike the row
					// constructor, which skips nulls.
					if (cellContents[i] == null)
					{
						row.Cells.Add(new PdfFlowTableStringCell());
						continue;
					}

					if (cellContents[i] is Graphics.PdfImage)
					{
						if (imagetype)
							row.Cells.Add(_table.CreateCell(cellContents[i]));
						else
							row.Cells.Add(new PdfFlowTableImageCell((Graphics.PdfImage)cellContents[i]));
						continue;
					}

					if (cellContents[i] is Graphics.PdfFormXObject)
					{
						if (xobjecttype)
							row.Cells.Add(_table.CreateCell(cellContents[i]));
						else
							row.Cells.Add(new PdfFlowTableFormXObjectCell((Graphics.PdfFormXObject)cellContents[i]));
						continue;
					}

					// An existing cell is added as is, without copying, so it should not be shared
					// between rows.
					if (cellContents[i] is PdfFlowTableCell)
					{
						row.Cells.Add(cellContents[i] as PdfFlowTableCell);
						continue;
					}

					if (cellContents[i] is PdfFlowContent)
					{
						PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
						cell.Content.Add(cellContents[i] as PdfFlowContent);
						row.Cells.Add(cell);
						continue;
					}

					if (stringtype)
						row.Cells.Add(_table.CreateCell(cellContents[i]));
					else
						row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
				}
			}
			return row;
		}
	}
}
