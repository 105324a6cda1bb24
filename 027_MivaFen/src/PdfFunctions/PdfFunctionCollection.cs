using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
	/// <summary>Represents a collection of PDF functions with an array-like object</summary>
	/// <remarks>As an array of one or more function objects, each taking m numbers and returning
	/// n numbers, such that the output from each function becomes an input to the next</remarks>
	public class PdfFunctionCollection : Collection<PdfFunction>
	{
		private PdfCosArray cosArray;

		/// <summary>
		/// Loads the functions from an array already present in the document, resolving entries
		/// that are given as references.
		/// </summary>
		internal PdfFunctionCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			for (int functionIndex = 0; functionIndex < cosArray.Length; functionIndex ++)
			{
				PdfCosDictionary cosFunction = cosArray[functionIndex] as PdfCosDictionaryContainer;

				// An entry that is not an inline dictionary is tried as a reference and resolved
				// to the dictionary it points to.
				if (cosFunction == null)
				{
					PdfCosDictionary cosFunctionReference = cosArray.DisconnectToolbar(functionIndex) as PdfCosDictionary;

					if (cosFunctionReference != null)
					{
						cosFunction = cosFunctionReference.DeleteDevice();

					}
				}

				// Entries that resolve to nothing are skipped, so collection indices can drift
				// from array indices after a skip.
				if (cosFunction != null)
				{
					PdfFunction function = PdfFunction.CreateFromCosFunction(cosFunction);

					// Calls the base insert directly, so the COS array is not written to a second
					// time while it is being loaded.
					base.InsertItem(this.Count, function);
				}
			}
		}


		/// <summary>
		/// Inserts an element into the <see cref="PdfFunctionCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which <paramref name="newItem"/> should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, PdfFunction newItem)
		{
			base.InsertItem(index, newItem);

			// Adds the dictionary to the array only when it is missing, which stops a function
			// already in the array from being duplicated.
			if (this.cosArray.IndexOf(newItem.CosFunction) == -1)
			{
				this.cosArray.Insert(index, newItem.CosFunction);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, PdfFunction newItem)
		{
			base.SetItem(index, newItem);
			// Keeps the array entry at the same index in step with the replaced item.
			this.cosArray[index] = newItem.CosFunction;
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="PdfFunctionCollection"/>
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfFunction removedItem = base[index];
			base.RemoveItem(index);
			// Removes by identity rather than by index, so if the indices have drifted the
			// matching dictionary is still the one taken out.
			this.cosArray.Remove(removedItem.CosFunction);
		}

		/// <summary>
		/// Removes all elements from the <see cref="PdfFunctionCollection"/>
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			this.cosArray.Clear();
		}
	}
}
