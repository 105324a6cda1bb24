using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents collection of <see cref="Pdf3DCrossSection" /> objects.
	/// </summary>
	public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
	{
		PdfCosDictionary handlerHeader;

		/// <summary>
		/// Only entries in SA that are dictionaries are wrapped, so a collection index can differ
		/// from the raw SA index when other entries exist. The wrappers are added to the underlying
		/// list directly, bypassing InsertItem, so they are not copied into SA again.
		/// </summary>
		internal Pdf3DCrossSectionCollection(PdfCosDictionary handlerHeader)
		{
			this.handlerHeader = handlerHeader;
			PdfCosArray collection = this.handlerHeader.GetArray(PdfNames.SA, null);
			if (collection != null)
			{
				for (int i = 0; i < collection.Length; i++)
				{
					PdfCosDictionary dictionary = collection[i] as PdfCosDictionary;
					if (dictionary != null)
					{
						Pdf3DCrossSection crossSection = new Pdf3DCrossSection(dictionary);
						Items.Add(crossSection);
					}
				}
			}
		}
		/// <summary>
		/// Inserts an element into the <see cref="Pdf3DCrossSectionCollection" /> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which <paramref name="newItem" /> should be inserted.</param>
		/// <param name="newItem">The <see cref="Pdf3DCrossSection" /> to insert.</param>
		protected override void InsertItem(int index, Pdf3DCrossSection newItem)
		{
			// The SA array is created on the first insert and shared with the dictionary.
			PdfCosArray collection = this.handlerHeader.GetArray(PdfNames.SA, null);
			if (collection == null)
			{
				collection = new PdfCosArray();
				this.handlerHeader[PdfNames.SA] = collection;
			}
			// Items whose dictionary is already in SA are ignored silently. Duplicate inserts do
			// nothing, and items loaded from SA are not copied into it again.
			if (collection.IndexOf(newItem.CosObject) == -1)
			{
				base.InsertItem(index, newItem);
				// Inserting at the same index keeps the list and SA aligned only while SA holds
				// nothing but cross-section dictionaries.
				collection.Insert(index, newItem.CosObject);
			}
		}
		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element at <paramref name="newItem" />.</param>
		/// <param name="newItem">The new item that replaces the element at the specified index </param>
		protected override void SetItem(int index, Pdf3DCrossSection newItem)
		{
			PdfCosArray collection = this.handlerHeader.GetArray(PdfNames.SA, null);
			if (collection == null)
			{
				collection = new PdfCosArray();
				this.handlerHeader[PdfNames.SA] = collection;
			}

			// No duplicate check is made here, unlike InsertItem.
			base.SetItem(index, newItem);
			collection[index] = newItem.CosObject;

		}
		/// <summary>
		/// Removes the element at the specified index of the <see cref="Pdf3DCrossSectionCollection" />.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is captured before removal so that its dictionary can then be removed from
			// SA by identity, not by index.
			Pdf3DCrossSection removedItem = this[index];
			base.RemoveItem(index);

			PdfCosArray collection = this.handlerHeader[PdfNames.SA] as PdfCosArray;
			if (collection != null)
			{
				collection.Remove(removedItem.CosObject);

				// An empty SA is removed from the dictionary instead of being left as an empty
				// array; the next insert creates it again.
				if (collection.Length == 0)
				{
					this.handlerHeader[PdfNames.SA] = null;
				}
			}
		}
		/// <summary>
		/// Removes all elements from the <see cref="Pdf3DCrossSectionCollection" />.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			// This drops the whole SA entry, including any entries that are not dictionaries and
			// were never wrapped.
			this.handlerHeader[PdfNames.SA] = null;
		}
	}
}
