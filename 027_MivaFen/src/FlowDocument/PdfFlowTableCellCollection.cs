using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents collection of the table row cells.
	/// </summary>
	public class PdfFlowTableCellCollection : Collection<PdfFlowTableCell>
	{
		private PdfFlowTableRow m_Row;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFlowTableCellCollection" /> class.
		/// </summary>
		/// <param name="row">Row that is associated with this collection.</param>
		internal PdfFlowTableCellCollection(PdfFlowTableRow row)
		{
			this.m_Row = row;
		}

		/// <summary>
		/// Inserts an element into the Collection<T> at the specified index.
		/// </summary>
		/// <param name="index">Index for the item to insert.</param>
		/// <param name="newItem">Item that need to be inserted.</param>
		protected override void InsertItem(int index, PdfFlowTableCell newItem)
		{
			// Null items are accepted here and stored without an owning row.
			if (newItem != null)
			{
				newItem.Row = this.m_Row;
			}

			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">Index of the item to replace.</param>
		/// <param name="newItem">Item to add.</param>
		protected override void SetItem(int index, PdfFlowTableCell newItem)
		{
			// A null item throws here. The replaced cell keeps its reference to this row.
			newItem.Row = this.m_Row;
			base.SetItem(index, newItem);
		}

		/// <summary>
		/// Removes the element at the specified index of the Collection<T>.
		/// </summary>
		/// <param name="index">Index of item that need to be removed.</param>
		protected override void RemoveItem(int index)
		{
			// Detaches the removed cell, so it no longer takes defaults from this row or its
			// table.
			this[index].Row = null;
			base.RemoveItem(index);
		}

		/// <summary>
		/// Removes all elements from the Collection<T>.
		/// </summary>
		protected override void ClearItems()
		{
			// Cleared cells keep their Row reference.
			base.ClearItems();
		}
	}
}
