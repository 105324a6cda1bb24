/*
 * Keeps a list of user properties in step with a PDF array of their dictionaries by repeating each
 * insert, replace, remove and clear at the same index. The internal constructor wraps an existing
 * array without adding anything to the list.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfUserPropertyCollection : Collection<PdfUserProperty>
	{
		private PdfCosArray propertyArray;

		public PdfUserPropertyCollection()
		{
			propertyArray = new PdfCosArray();
		}

		internal PdfUserPropertyCollection(PdfCosArray propertyArray)
		{
			this.propertyArray = propertyArray;
		}

		internal PdfCosObject CosObject
		{
			get { return propertyArray; }
		}

		protected override void InsertItem(int index, PdfUserProperty newItem)
		{
			// The base call validates the index first, so a bad index leaves the array untouched.
			base.InsertItem(index, newItem);

			propertyArray.Insert(index, newItem.CosDictionary);
		}

		protected override void SetItem(int index, PdfUserProperty newItem)
		{
			base.SetItem(index, newItem);

			propertyArray[index] = newItem.CosDictionary;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			propertyArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			propertyArray.Clear();
		}
	}
}
