/*
 * Wraps a PDF array of function dictionaries as a list of PdfFunction objects and keeps that array
 * in step. The constructor builds items from the array, and the overridden insert, set, remove and
 * clear hooks mirror each later edit into it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Represents pdf functions collection.
	/// </summary>
	public class PdfFunctionCollection : Collection<PdfFunction>
	{
		private PdfCosArray cosFunctions;

		internal PdfFunctionCollection(PdfCosArray cosFunctions)
		{
			this.cosFunctions = cosFunctions;

			for (int i = 0; i < cosFunctions.Length; i++)
			{
				PdfCosDictionaryContainer actualCosFunction = cosFunctions[i] as PdfCosDictionaryContainer;

				if (actualCosFunction == null)
				{
					PdfCosDictionary temp = cosFunctions.GetObject(i) as PdfCosDictionary;

					if (temp != null)
					{
						actualCosFunction = temp.GetReferencedDictionary();
					}
				}

				if (actualCosFunction != null)
				{
					PdfFunction actualFunction = PdfFunction.CreateFromCosFunction(actualCosFunction);
					// Calls base.InsertItem directly so loading does not write back into the array
					// being read. Entries that resolve to no dictionary are skipped, so list and
					// array indices can differ.
					base.InsertItem(Count, actualFunction);
				}
			}
		}

		protected override void InsertItem(int index, PdfFunction newItem)
		{
			base.InsertItem(index, newItem);

			// Adds the dictionary at the same index only if the array lacks it, so re-adding a
			// known function changes nothing there.
			if (cosFunctions.IndexOf(newItem.CosDictionary) == -1)
			{
				cosFunctions.Insert(index, newItem.CosDictionary);
			}
		}

		protected override void SetItem(int index, PdfFunction newItem)
		{
			base.SetItem(index, newItem);

			cosFunctions[index] = newItem.CosDictionary;
		}

		protected override void RemoveItem(int index)
		{
			PdfFunction removedItem = Items[index];

			base.RemoveItem(index);

			if (removedItem != null)
			{
				cosFunctions.Remove(removedItem.CosDictionary);
			}
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			cosFunctions.Clear();
		}
	}
}
