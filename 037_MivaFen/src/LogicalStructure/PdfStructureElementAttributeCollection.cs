using System;

using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of the PdfStructureElementAttribute objects.
	/// </summary>
	public class PdfStructureElementAttributeCollection : System.Collections.ObjectModel.Collection<PdfStructureElementAttribute>
	{
		/// <summary>
		/// The wrapped array is the PDF-side copy of this list; every override below keeps it in
		/// the same order and length as the managed items.
		/// </summary>
		private PdfCosArray m_cArray;

		/// <summary>
		/// Creates a new instance of the collection.
		/// </summary>
		public PdfStructureElementAttributeCollection()
		{
			m_cArray = new PdfCosArray();
		}

		/// <summary>
		/// Wraps an array read from a file without loading its entries, so the managed list starts
		/// empty while the array may already hold items.
		/// </summary>
		internal PdfStructureElementAttributeCollection(PdfCosArray cArray)
		{
			m_cArray = cArray;
		}

		#region Internal Properties

		internal PdfCosObject CosArray
		{
			get
			{
				return m_cArray;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// This method calls base InsertItem and also add corresponding member to the internal cos object.
		/// </summary>
		/// <param name="index">Zero-based index at which the item should be inserted.</param>
		/// <param name="newItem">The item to insert into the collection. The new item cannot be null</param>
		protected override void InsertItem(int index, PdfStructureElementAttribute newItem)
		{
			// The base call runs first so a bad index throws before the array is changed, keeping
			// both lists the same length.
			base.InsertItem(index, newItem);
			m_cArray.Insert(index, newItem.CosDictionary);
		}

		/// <summary>
		/// This method calls base SetItem and also modify corresponding member to the internal cos object.
		/// </summary>
		/// <param name="index">Zero-based index at which the item should be placed.</param>
		/// <param name="newItem">The item to assign. The new item cannot be null</param>
		protected override void SetItem(int index, PdfStructureElementAttribute newItem)
		{
			base.SetItem(index, newItem);
			m_cArray[index] = newItem.CosDictionary;
		}

		/// <summary>
		/// This method calls base RemoveItem and also remove corresponding member from the internal cos object.
		/// </summary>
		/// <param name="index">Index of the item to be removed.</param>
		protected override void RemoveItem(int index)
		{
			// Removes from both lists at the same index; this works only while the two lists stay
			// aligned.
			base.RemoveItem(index);
			m_cArray.RemoveAt(index);
		}

		/// <summary>
		/// This method calls base ClearItems and also clears internal cos object.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			m_cArray.Clear();
		}

		#endregion
	}
}
