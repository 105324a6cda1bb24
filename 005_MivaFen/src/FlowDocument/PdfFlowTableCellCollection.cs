/*
 * A list of cells that keeps each cell's Row pointing at the owning row. Inserting or replacing a
 * cell sets its Row, and removing a cell sets it to null.
 */
using System.Collections.ObjectModel;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableCellCollection : Collection<PdfFlowTableCell>
	{
		private PdfFlowTableRow row;
		internal PdfFlowTableCellCollection(PdfFlowTableRow row)
		{
			this.row = row;
		}
		protected override void InsertItem(int index, PdfFlowTableCell newItem)
		{
			// Null items may be inserted; they are stored without any row to assign.
			if (newItem != null)
			{
				newItem.Row = row;
			}
			base.InsertItem(index, newItem);
		}
		protected override void SetItem(int index, PdfFlowTableCell newItem)
		{
			newItem.Row = row;
			base.SetItem(index, newItem);
		}
		protected override void RemoveItem(int index)
		{
			base[index].Row = null;
			base.RemoveItem(index);
		}
		protected override void ClearItems()
		{
			base.ClearItems();
		}
	}
}
