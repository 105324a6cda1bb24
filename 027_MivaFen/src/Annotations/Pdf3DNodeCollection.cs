using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents collection of Pdf3DNode.
	/// </summary>
	public class Pdf3DNodeCollection : Collection<Pdf3DNode>
	{
		private PdfCosDictionary syncObjectHandle;

		/// <summary>
		/// Copies existing NA dictionaries into the list; entries that are not dictionaries are
		/// skipped, so list indexes can differ from NA indexes.
		/// </summary>
		internal Pdf3DNodeCollection(PdfCosDictionary syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
			PdfCosArray nodeArray = syncObjectHandle.DeleteIcon(PdfNames.NA, null) as PdfCosArray;

			if (nodeArray != null)
			{
				for (int i = 0; i < nodeArray.Length; i++)
				{
					PdfCosDictionary nodeDictionary = nodeArray[i] as PdfCosDictionary;

					if (nodeDictionary != null)
					{
						Pdf3DNode node = new Pdf3DNode(nodeDictionary);
						// Added to the underlying list directly, since the dictionary is already in NA.
						this.Items.Add(node);
					}
				}
			}

		}

		/// <summary>
		/// Inserts an element into the System.Collections.ObjectModel.Collection<T> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, Pdf3DNode newItem)
		{
			// Creates the NA array the first time a node is added.
			PdfCosArray nodeArray = syncObjectHandle.DeleteIcon(PdfNames.NA, null) as PdfCosArray;

			if (nodeArray == null)
			{
				nodeArray = new PdfCosArray();
				syncObjectHandle[PdfNames.NA] = nodeArray;
			}

			// A dictionary already in NA is ignored, so adding the same node twice leaves one copy
			// in both the list and the array.
			if (nodeArray.IndexOf(newItem.CloneDirectory) == -1)
			{
				base.InsertItem(index, newItem);
				// Uses the list index for the array too, which assumes both hold the same items in
				// the same order.
				nodeArray.Insert(index, newItem.CloneDirectory);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, Pdf3DNode newItem)
		{
			PdfCosArray nodeArray = syncObjectHandle.DeleteIcon(PdfNames.NA, null) as PdfCosArray;

			if (nodeArray == null)
			{
				nodeArray = new PdfCosArray();
				syncObjectHandle[PdfNames.NA] = nodeArray;
			}

			base.SetItem(index, newItem);

			// Overwrites the array slot at the list index; no duplicate check is made here, unlike
			// InsertItem.
			nodeArray[index] = newItem.CloneDirectory;
		}

		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection<T>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// Read before removal, since the index is invalid afterwards.
			Pdf3DNode removedItem = this[index];
			base.RemoveItem(index);
			PdfCosArray nodeArray = syncObjectHandle.DeleteIcon(PdfNames.NA, null) as PdfCosArray;
			if (nodeArray != null)
			{
				nodeArray.Remove(removedItem.CloneDirectory as PdfCosObject);

				// An empty NA array is removed rather than left in the dictionary.
				if (nodeArray.Length == 0)
				{
					syncObjectHandle[PdfNames.NA] = null;
				}
			}
		}

		/// <summary>
		/// Removes all elements from the System.Collections.ObjectModel.Collection<T>.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			// Drops the whole NA entry, including any entries that were skipped when the
			// collection was loaded.
			syncObjectHandle[PdfNames.NA] = null;
		}
	}
}
