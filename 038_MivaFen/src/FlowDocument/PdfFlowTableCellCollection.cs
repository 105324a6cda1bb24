/*
 * A cell list tied to one row: inserting or replacing a cell sets that cell's Row to the owner,
 * and the cell's fallback lookups rely on that link.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableCellCollection : Collection<PdfFlowTableCell>
	{
		private PdfFlowTableRow m_row;

		internal PdfFlowTableCellCollection(PdfFlowTableRow row)
		{
			m_row = row;
		}

		protected override void InsertItem(int index, PdfFlowTableCell newItem)
		{
			if (newItem != null)
			{
				newItem.Row = m_row;
			}
			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfFlowTableCell newItem)
		{
			if (newItem != null)
			{
				newItem.Row = m_row;
			}
			base.SetItem(index, newItem);
		}

		/// <summary>
		/// The removed cell's Row is cleared before the base removal, while the cell can still be
		/// read by its index.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			if (this[index] != null)
			{
				this[index].Row = null;
			}
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}
	}
}
