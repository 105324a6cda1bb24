/*
 * Keeps a list of structure element attributes in step with a PDF array of their dictionaries.
 * Every insert, replace, remove or clear on the list is repeated on the array at the same index.
 * The internal constructor wraps an existing array but adds nothing to the list.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfStructureElementAttributeCollection : Collection<PdfStructureElementAttribute>
	{
		private PdfCosArray attributeArray;

		public PdfStructureElementAttributeCollection()
		{
			attributeArray = new PdfCosArray();
		}

		internal PdfStructureElementAttributeCollection(PdfCosArray attributeArray)
		{
			this.attributeArray = attributeArray;
		}

		internal PdfCosObject CosObject
		{
			get { return attributeArray; }
		}

		protected override void InsertItem(int index, PdfStructureElementAttribute newItem)
		{
			// The base call runs first, so an invalid index throws before the array is touched.
			base.InsertItem(index, newItem);

			// The array stores the attribute's dictionary, not the wrapper object.
			attributeArray.Insert(index, newItem.CosDictionary);
		}

		protected override void SetItem(int index, PdfStructureElementAttribute newItem)
		{
			base.SetItem(index, newItem);

			attributeArray[index] = newItem.CosDictionary;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			attributeArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			attributeArray.Clear();
		}
	}
}
