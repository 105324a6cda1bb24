using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents collection of the 3D views.
	/// </summary>
	public class Pdf3DViewCollection: Collection<Pdf3DView>
	{
		/// <summary>
		/// Initializes new instance of the Pdf3DViewCollection class from specified VersionID array.
		/// </summary>
		/// <param name="versionID">Array of the 3D views.</param>
		internal Pdf3DViewCollection(PdfCosArray versionID)
		{
			this.versionID = versionID;
			for (int i = 0; i < versionID.Length; i++)
			{
				// Entries that are not dictionaries are skipped and get no Pdf3DView.
				PdfCosDictionary dictionary = versionID[i] as PdfCosDictionary;
				if (dictionary != null)
				{
					var view = new Pdf3DView(dictionary);
					Items.Add
					(
						view
					);
				}
			}
		}

		/// <summary>
		/// Called when new item is added to collection.
		/// </summary>
		/// <param name="index">Index of the new item in collection.</param>
		/// <param name="newItem">New item.</param>
		protected override void InsertItem(int index, Pdf3DView newItem)
		{
			// A view whose resource is already in the array is silently ignored, so neither this
			// collection nor the array changes.
			if (versionID.IndexOf(newItem.ExtractResource) == -1)
			{
				base.InsertItem(index, newItem);
				// Inserts at the same index as the collection.
				versionID.Insert(index, newItem.ExtractResource);
			}
		}

		/// <summary>
		/// Called when item is replaced with new item.
		/// </summary>
		/// <param name="index">Index of the replaced item in collection.</param>
		/// <param name="newItem">New item which replaces existing.</param>
		protected override void SetItem(int index, Pdf3DView newItem)
		{
			base.SetItem(index, newItem);
			versionID[index] = newItem.ExtractResource;
		}

		/// <summary>
		/// Called when item is removed from collection.
		/// </summary>
		/// <param name="index">Index of the removed item in collection.</param>
		protected override void RemoveItem(int index)
		{
			// Read the item before the base removal, because afterwards Items[index] holds the
			// next item or is out of range.
			Pdf3DView removedItem = Items[index];
			base.RemoveItem(index);
			// Removes from the array by value, not by index.
			versionID.Remove(removedItem.ExtractResource);
		}

		/// <summary>
		/// Called when items in collection are cleared.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			// Empties the underlying array too, so the document loses all stored views.
			versionID.Clear();
		}
		readonly PdfCosArray versionID;
	}
}
