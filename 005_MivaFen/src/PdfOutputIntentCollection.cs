/*
 * Keeps a list of PdfOutputIntent objects in step with a PdfCosArray of their dictionaries. Each
 * insert, replace, remove and clear runs on the list first and then on the array at the same
 * index.
 */
using System.Collections.ObjectModel;

namespace MivaFen
{
	using Core;
	using Core.Cos;

	/// <summary>	/// Represents the collection of the destination output intents.	/// </summary>	/// <seealso cref="PdfDocument.OutputIntents"/>
	public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
	{
		PdfCosArray cosArray;

		/// <summary>		/// Initializes a new instance of the PdfOutputIntentCollection class.		/// </summary>
		public PdfOutputIntentCollection()
		{
			cosArray = new PdfCosArray();
		}

		/// <summary>
		/// Existing entries are loaded through base.InsertItem, so the array that already holds
		/// them is not written to again. Entries that are not dictionaries are skipped.
		/// </summary>
		internal PdfOutputIntentCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			for (int i = 0; i < cosArray.Length; i += 1)
			{
				PdfCosDictionary outputIntentCosDictionary = cosArray[i] as PdfCosDictionary;

				if (outputIntentCosDictionary != null)
				{
					PdfOutputIntent newItem = new PdfOutputIntent(outputIntentCosDictionary);

					base.InsertItem(Count, newItem);
				}
			}
		}

		internal PdfCosArray NavigateProcess
		{
			get { return cosArray; }
			set { cosArray = value; }
		}

		#region "Helper Methods"

		protected override void InsertItem(int index, PdfOutputIntent newItem)
		{
			// An intent already in the collection is ignored, so adding the same object twice
			// leaves only one entry.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				cosArray.Insert(index, newItem.DisconnectForm);
			}
		}

		protected override void SetItem(int index, PdfOutputIntent newItem)
		{
			base.SetItem(index, newItem);

			cosArray[index] = newItem.DisconnectForm;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			cosArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			cosArray.Clear();
		}

		#endregion
	}
}
