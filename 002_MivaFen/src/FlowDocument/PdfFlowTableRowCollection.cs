/*
 * Keeps each row's Table link in step with its place in a table's row list, and builds rows from
 * mixed values. Inserting or replacing a row sets the link and removing one clears it, while
 * AddRowWithCells turns each value into a suitable cell kind.
 */
namespace MivaFen.FlowDocument
{
	using MivaFen.Graphics;
	using System.Collections.ObjectModel;

	public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
	{
		private PdfFlowTableContent table;

		internal PdfFlowTableRowCollection(PdfFlowTableContent table) 
		{
			this.table = table;
		}

		protected override void InsertItem(int index, PdfFlowTableRow newItem)
		{
			newItem.Table = table;
			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfFlowTableRow newItem)
		{
			newItem.Table = table;
			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Table = null;
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}

		/// <summary>
		/// The link is set before the add; InsertItem sets it again.
		/// </summary>
		public PdfFlowTableRow Add()
		{
			var row = new PdfFlowTableRow();
			row.Table = this.table;
			
			base.Add(row);
			return row;
		}
		
		/// <summary>
		/// The row is added before its cells are built. When values are given, the table's default
		/// cell type decides whether images, form XObjects and plain values go through the table's
		/// CreateCell or a direct constructor.
		/// </summary>
		public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
		{
			PdfFlowTableRow row = this.Add();
			
			if(cellContents != null)
			{
				bool defaultStringCell = this.table.DefaultCell is PdfFlowTableStringCell;
				bool defaultImageCell = this.table.DefaultCell is PdfFlowTableImageCell;
				bool defaultFormXObjectCell = this.table.DefaultCell is PdfFlowTableFormXObjectCell;

				for(int i = 0; i < cellContents.Length; i++)
				{
					// A null becomes an empty string cell, which keeps the column positions.
					if(cellContents[i] == null)
					{
						row.Cells.Add(new PdfFlowTableStringCell());
					}
					else if(cellContents[i] is PdfImage)
					{
						if(defaultImageCell)
						{
							row.Cells.Add(this.table.CreateCell(cellContents[i]));
						}
						else
						{
							row.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[i]));
						}
					}
					else if(cellContents[i] is PdfFormXObject)
					{
						if(defaultFormXObjectCell)
						{
							row.Cells.Add(this.table.CreateCell(cellContents[i]));
						}
						else
						{
							row.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[i]));
						}
					}
					else if(cellContents[i] is PdfFlowTableCell)
					{
						// Ready-made cells are added as given, and other flow content is wrapped
						// in a composite cell.
						row.Cells.Add((PdfFlowTableCell)cellContents[i]);
					}
					else if(cellContents[i] is PdfFlowContent)
					{
						var cell = new PdfFlowTableCompositeCell();
						cell.Content.Add((PdfFlowContent)cellContents[i]);
						row.Cells.Add(cell);
					}
					else if(defaultStringCell)
					{
						row.Cells.Add(this.table.CreateCell(cellContents[i]));
					}
					else
					{
						// Any other value becomes a string cell holding its ToString text.
						row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
					}
				}
			}

			return row;
		}
	}
}
