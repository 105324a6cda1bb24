/*
 * Keeps a list of PdfFunction objects in step with the Cos array that holds their dictionaries:
 * the constructor fills the list from the array, and every later insert, replace, remove or clear
 * is repeated on the array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen.Core.Cos;


namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// <para>Represents list of PDF functions.</para>
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class PdfFunctionCollection : Collection<PdfFunction>
    {
        PdfCosArray cosArray;
		#region Constructors

		internal PdfFunctionCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			// An entry that is neither a dictionary container nor resolvable through QuoteMenuItem
			// and ResolveTeltanex is skipped, so list and array indices can then differ.
			for (int i = 0; i < cosArray.Length; i++)
			{
                PdfCosDictionaryContainer cosFunction = cosArray[i] as PdfCosDictionaryContainer;

				if (cosFunction == null)
				{
					PdfCosDictionary _cosFunction = cosArray.QuoteMenuItem(i) as PdfCosDictionary;
					if (_cosFunction != null)
					{
						cosFunction = _cosFunction.ResolveTeltanex();
					}
				}

                if (cosFunction != null)
                {
                    PdfFunction pdfFunction = PdfFunction.CreateFromCosFunction(cosFunction);
                    // base.InsertItem skips the override, so a dictionary read from the array is
                    // not written back into it.
                    base.InsertItem(this.Count, pdfFunction);
                }
			}
		}

		#endregion Constructors
		#region Methods

		protected override void InsertItem(int index, PdfFunction newItem)
		{
			base.InsertItem(index, newItem);
            // This check stops a dictionary already in the array from being added twice.
            if (cosArray.IndexOf(newItem.RegisterView) == -1)
			{
                cosArray.Insert(index, newItem.RegisterView);
			}
		}

		protected override void SetItem(int index, PdfFunction newItem)
		{
			base.SetItem(index, newItem);
            cosArray[index] = newItem.RegisterView;
		}

		protected override void RemoveItem(int index)
		{
			PdfFunction removedItem = this[index];
			base.RemoveItem(index);
            cosArray.Remove(removedItem.RegisterView);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
            cosArray.Clear();
		}

		#endregion Methods
	}
}
