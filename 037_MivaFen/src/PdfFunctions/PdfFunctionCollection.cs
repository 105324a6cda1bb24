/*
 * Keeps a list of PdfFunction objects in step with the COS array they were read from. Adding,
 * replacing, removing or clearing items changes that array too.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
	public class PdfFunctionCollection : Collection<PdfFunction>
	{
		private PdfCosArray array;

		internal PdfFunctionCollection(PdfCosArray array)
		{
			this.array = array;
			for (int i = 0; i < array.Length; i++)
			{
				PdfCosDictionaryContainer pdfCosDictionaryContainer = array[i] as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer == null)
				{
					// An element that is not already a container is fetched through OrderTeltanex
					// and turned into one with HideVector. Other element kinds are skipped.
					PdfCosDictionary pdfCosDictionary = array.OrderTeltanex(i) as PdfCosDictionary;
					if (pdfCosDictionary != null)
					{
						pdfCosDictionaryContainer = pdfCosDictionary.HideVector();
					}
				}
				if (pdfCosDictionaryContainer != null)
				{
					PdfFunction item = PdfFunction.CreateFromCosFunction(pdfCosDictionaryContainer);
					// Calls the base insert directly, since the dictionary is already in the
					// array.
					base.InsertItem(base.Count, item);
				}
			}
		}

		protected override void InsertItem(int index, PdfFunction newItem)
		{
			base.InsertItem(index, newItem);
			// Skips the array insert when the dictionary is already present, so re-adding one does
			// not duplicate it.
			if (this.array.IndexOf(newItem.CosFunction) == -1)
			{
				this.array.Insert(index, newItem.CosFunction);
			}
		}

		protected override void SetItem(int index, PdfFunction newItem)
		{
			base.SetItem(index, newItem);
			this.array[index] = newItem.CosFunction;
		}

		protected override void RemoveItem(int index)
		{
			PdfFunction removedItem = this[index];
			base.RemoveItem(index);
			// Removes the dictionary from the array by value, not by index.
			this.array.Remove(removedItem.CosFunction);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			this.array.Clear();
		}
	}
}
