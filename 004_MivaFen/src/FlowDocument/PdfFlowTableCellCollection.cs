/*
 * Keeps each cell's Row back-reference in step with membership. Inserting or replacing a cell
 * stamps it with this collection's row, and removing a cell clears it.
 */
using System.Collections.ObjectModel;


namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a collection of flow table cells.
	/// </summary>
	public class PdfFlowTableCellCollection : Collection<PdfFlowTableCell>
	{
		private PdfFlowTableRow _row;

		internal PdfFlowTableCellCollection(PdfFlowTableRow row)
		{
			_row = row;
		}

	

		/// <summary>
		/// Null items may be inserted; only non-null cells get the row.
		/// </summary>
		protected override void InsertItem(int index, PdfFlowTableCell newItem)
		{
			if (newItem != null)
				newItem.Row = _row;


			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfFlowTableCell newItem)
		{
			newItem.Row = _row;

			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			// Detaches the cell before the base removal drops it from the list.
			this[index].Row = null;

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}
	}
}
