using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a collection of MivaFen.Annotations.Pdf3DCrossSection items.
	/// </summary>
	public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
	{
		/// <summary>
		/// The collection mirrors the /SA array in this dictionary, and each override keeps the two
		/// in the same order.
		/// </summary>
		private PdfCosDictionary cosDictionary;
		/// <summary>
		/// Initializes a new instance of the Pdf3DCrossSectionCollection class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that holds the array of 3D cross-sections.</param>
		internal Pdf3DCrossSectionCollection(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;

			// Only dictionary entries are loaded; if other entries are skipped, the indices here
			// can get out of step with /SA.
			PdfCosArray sacArray = cosDictionary.ShowAssistant("/SA", null);

			if (sacArray != null)
			{
				for (int i = 0; i < sacArray.Length; ++i)
				{
					PdfCosDictionary crossSectionDictionary = sacArray[i] as PdfCosDictionary;

					if (crossSectionDictionary != null)
					{
						Pdf3DCrossSection crossSection = new Pdf3DCrossSection(crossSectionDictionary);
						this.Items.Add(crossSection);
					}
				}
			}
		}

		/// <summary>
		/// Inserts a new item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="newItem">The MivaFen.Annotations.Pdf3DCrossSection item defining the3D cross-section to be inserted.</param>
		/// <remarks>All items to the right of the specified idex will be shifted by one.</remarks>
		protected override void InsertItem(int index, Pdf3DCrossSection newItem)
		{
			// The /SA array is created only when the first item is added.
			PdfCosArray sacArray = this.cosDictionary.ShowAssistant("/SA", null);

			if (sacArray == null)
			{
				sacArray = new PdfCosArray();
				this.cosDictionary[PdfNames.SA] = sacArray;
			}

			// A cross-section whose dictionary is already in /SA is ignored silently, so the same
			// item is never listed twice.
			if (sacArray.IndexOf(newItem.CosDictionary) == -1)
			{
				base.InsertItem(index, newItem);
				sacArray.Insert(index, newItem.CosDictionary);
			}
		}
		/// <summary>
		/// Replaces the item at the specified index with the specified item.
		/// </summary>
		/// <param name="index">The zero-based index of the item to replace.</param>
		/// <param name="newItem">The MivaFen.Annotations.Pdf3DCrossSection item defining the 3D cross-section to replace the element at the specified index.</param>
		protected override void SetItem(int index, Pdf3DCrossSection newItem)
		{
			PdfCosArray sacArray = this.cosDictionary.ShowAssistant("/SA", null);

			if (sacArray == null)
			{
				sacArray = new PdfCosArray();
				this.cosDictionary[PdfNames.SA] = sacArray;
			}

			base.SetItem(index, newItem);
			// The array slot is replaced in place; the old dictionary is not removed anywhere
			// else.
			sacArray[index] = newItem.CosDictionary;
		}
		/// <summary>
		/// Removes the item at the specified index. All items to the right of the specified index are shifted by one.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is read before removal so that its dictionary can then be removed from /SA
			// by identity.
			Pdf3DCrossSection removedItem = this[index];
			base.RemoveItem(index);

			PdfCosArray sacArray = this.cosDictionary[PdfNames.SA] as PdfCosArray;

			if (sacArray != null)
			{
				sacArray.Remove(removedItem.CosDictionary);

				// An empty /SA array is dropped rather than written out.
				if (sacArray.Length == 0)
				{
					this.cosDictionary[PdfNames.SA] = null;
				}
			}
		}
		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			// Clearing the collection removes the /SA key entirely.
			this.cosDictionary[PdfNames.SA] = null;
		}
	}
}
