using System;

using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of the PdfUserProperty objects.
	/// </summary>
	public class PdfUserPropertyCollection : System.Collections.ObjectModel.Collection<PdfUserProperty>
	{
		/// <summary>
		/// Stores each property's dictionary in the P array of the owning user properties
		/// attribute, in the same order as the managed list.
		/// </summary>
		private PdfCosArray m_cArray;

		/// <summary>
		/// Creates a new instance of the PdfUserPropertyCollection.
		/// </summary>
		public PdfUserPropertyCollection()
		{
			m_cArray = new PdfCosArray();
		}

		/// <summary>
		/// Wraps an array from a file without reading its entries, so the list starts empty even
		/// when the array is not.
		/// </summary>
		internal PdfUserPropertyCollection(PdfCosArray cArray)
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
		protected override void InsertItem(int index, PdfUserProperty newItem)
		{
			// The base insert runs first so a bad index throws before the array changes.
			base.InsertItem(index, newItem);
			m_cArray.Insert(index, newItem.CosObject);
		}

		/// <summary>
		/// This method calls base SetItem and also modify corresponding member to the internal cos object.
		/// </summary>
		/// <param name="index">Zero-based index at which the item should be placed.</param>
		/// <param name="newItem">The item to assign. The new item cannot be null</param>
		protected override void SetItem(int index, PdfUserProperty newItem)
		{
			base.SetItem(index, newItem);
			m_cArray[index] = newItem.CosObject;
		}

		/// <summary>
		/// This method calls base RemoveItem and also remove corresponding member from the internal cos object.
		/// </summary>
		/// <param name="index">Index of the item to be removed.</param>
		protected override void RemoveItem(int index)
		{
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
