using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a collection of Pdf3DCrossSection objects.
	/// </summary>
	public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
	{
		private PdfCosDictionary cosDictionary;

		#region Constructors

		/// <summary>
		/// Loads the wrappers in the same order as the SA array. Elements that are not dictionaries
		/// are skipped.
		/// </summary>
		internal Pdf3DCrossSectionCollection(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
			PdfCosArray array = cosDictionary.DeleteIcon(PdfNames.SA, null) as PdfCosArray;
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosDictionary annotDict = array[i] as PdfCosDictionary;
					if (annotDict != null)
					{
						Pdf3DCrossSection item = new Pdf3DCrossSection(annotDict);
						// The wrapper is added to the list directly, since its dictionary is
						// already present in SA.
						Items.Add(item);
					}
				}
			}
		}
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Inserts an element into the collection.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, Pdf3DCrossSection newItem)
		{
			// The SA array is created on the first insert. This keeps the wrapper list and the
			// array in the same order.
			PdfCosArray array = cosDictionary.DeleteIcon(PdfNames.SA, null) as PdfCosArray;
			if (array == null)
			{
				array = new PdfCosArray();
				cosDictionary[PdfNames.SA] = array;
			}
			// An item whose dictionary is already in SA is silently ignored, so the same plane is
			// never listed twice.
			if (array.IndexOf(newItem.CloneDirectory) == -1)
			{
				base.InsertItem(index, newItem);
				array.Insert(index, newItem.CloneDirectory);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, Pdf3DCrossSection newItem)
		{
			PdfCosArray array = cosDictionary.DeleteIcon(PdfNames.SA, null) as PdfCosArray;
			if (array == null)
			{
				array = new PdfCosArray();
				cosDictionary[PdfNames.SA] = array;
			}
			base.SetItem(index, newItem);
			array[index] = newItem.CloneDirectory;
		}

		/// <summary>
		/// Removes the element at the specified index of the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is captured before base removal so that its dictionary can still be found
			// in SA.
			Pdf3DCrossSection removedItem = this[index];
			base.RemoveItem(index);
			PdfCosArray array = cosDictionary[PdfNames.SA] as PdfCosArray;
			if (array != null)
			{
				array.Remove(removedItem.CloneDirectory);
				// An empty SA array is dropped instead of being left in the document.
				if (array.Length == 0)
				{
					cosDictionary[PdfNames.SA] = null;
				}
			}
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Clearing removes the whole SA entry and leaves no empty array behind.
			base.ClearItems();
			cosDictionary[PdfNames.SA] = null;
		}

		#endregion Overrides
	}
}
