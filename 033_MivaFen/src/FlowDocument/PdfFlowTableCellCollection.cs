namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a strongly typed collection of <see cref="MivaFen.FlowDocument.PdfFlowTableCell"/> objects.
	/// </summary>

	public class PdfFlowTableCellCollection : System.Collections.ObjectModel.Collection<PdfFlowTableCell>
	{
	#region Private fields
		PdfFlowTableRow row;
	#endregion

	#region Construction
		internal PdfFlowTableCellCollection (PdfFlowTableRow row)
		{
			this.row = row;
		}
	#endregion

	#region Protected methods
		/// <summary>
		/// Inserts an element into the MivaFen.FlowDocument.PdfFlowTableCellCollection at the specified index.
		/// </summary>
		/// 
		/// <param name="index">
		/// The zero-based index at which <paramref name="newItem"/> should be inserted.
		/// </param>
		/// 
		/// <param name="newItem">
		/// The MivaFen.FlowDocument.PdfFlowTableCell to insert.
		/// </param>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero or index is greater than MivaFen.FlowDocument.PdfFlowTableCellCollection.Count.
		/// </exception>

		protected override void InsertItem (int index, PdfFlowTableCell newItem)
		{
			// Keeps each cell's Row pointing at the owning row; null items are stored but not
			// linked.
			if (newItem != null)
				newItem.Row = row;

			base.InsertItem (index, newItem);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// 
		/// <param name="index">
		/// The zero-based index of the element to replace.
		/// </param>
		/// 
		/// <param name="newItem">
		/// The new value for the element at the specified index. The value can be null for reference types.
		/// </param>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero  or index is greater than MivaFen.FlowDocument.PdfFlowTableCellCollection.Count.
		/// </exception>

		protected override void SetItem (int index, PdfFlowTableCell newItem)
		{
			if (newItem != null)
				newItem.Row = row;

			base.SetItem (index, newItem);
		}

		/// <summary>
		/// Removes the element at the specified index of the MivaFen.FlowDocument.PdfFlowTableCellCollection.
		/// </summary>
		/// 
		/// <param name="index">
		/// The zero-based index of the element to remove.
		/// </param>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero or index is greater than or equal to MivaFen.FlowDocument.PdfFlowTableCellCollection.Count.
		/// </exception>

		protected override void RemoveItem (int index)
		{
			// Detaches the removed cell so it no longer resolves borders, background or alignment
			// through this row.
			if (this[index] != null)
				this[index].Row = null;
			base.RemoveItem(index);
		}

		/// <summary>
		/// Removes all elements from the MivaFen.FlowDocument.PdfFlowTableCellCollection collection.
		/// </summary>

		protected override void ClearItems ()
		{
			// Unlike RemoveItem, this does not reset Row on the removed cells.
			base.ClearItems ();
		}
	#endregion
	}
} // MivaFen.FlowDocument
