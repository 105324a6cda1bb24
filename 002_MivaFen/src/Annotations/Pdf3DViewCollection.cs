using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a list of 3D views.
	/// </summary>
	public class Pdf3DViewCollection : Collection<Pdf3DView>
	{
		/// <summary>
		/// This array is the document's list of views; every change to the collection is repeated
		/// on it so both stay in the same order.
		/// </summary>
		private PdfCosArray viewsArray;

		internal Pdf3DViewCollection(PdfCosArray viewsArray)
		{
			this.viewsArray = viewsArray;

			for (int index = 0; index < viewsArray.Length; index++)
			{
				PdfCosDictionary viewDictionary = viewsArray[index] as PdfCosDictionary;
				// Non-dictionary elements are skipped, so collection indexes can drift from array
				// indexes when such elements exist.
				if (viewDictionary != null)
				{
					Pdf3DView view = new Pdf3DView(viewDictionary);
					this.Items.Add(view);
				}
			}
		}

		/// <summary>
		/// Inserts an item into collection.
		/// </summary>
		protected override void InsertItem(int index, Pdf3DView newItem)
		{
			// A view whose dictionary is already in the array is silently ignored, so the same
			// view cannot be added twice.
			if (this.viewsArray.IndexOf(newItem.CosDictionary) == -1)
			{
				base.InsertItem(index, newItem);
				this.viewsArray.Insert(index, newItem.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces an item in collection.
		/// </summary>
		protected override void SetItem(int index, Pdf3DView newItem)
		{
			base.SetItem(index, newItem);
			this.viewsArray[index] = newItem.CosDictionary;
		}

		/// <summary>
		/// Removes an item from collection.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			// The item is fetched before removal because its dictionary is needed afterward to
			// find the array entry.
			Pdf3DView removedItem = this[index];
			base.RemoveItem(index);
			// Removes by value rather than index, so it still works when collection and array
			// positions differ.
			this.viewsArray.Remove(removedItem.CosDictionary);
		}

		/// <summary>
		/// Clears the collection items.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			this.viewsArray.Clear();
		}
	}
}
