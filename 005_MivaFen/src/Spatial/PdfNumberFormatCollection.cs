using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a collection of <see cref="PdfNumberFormat"/> items.
	/// </summary>
	public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
	{
		/// <summary>
		/// This PDF array mirrors the list. Insert, remove and clear update both.
		/// </summary>
		private PdfCosArray cosArray;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfNumberFormatCollection"/> class.
		/// </summary>
		public PdfNumberFormatCollection()
		{
			cosArray = new PdfCosArray();
		}

		internal PdfNumberFormatCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			// Entries that are not dictionaries get no list item. Each kept entry is appended to
			// the end of the list.
			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosDictionary cosViewport = cosArray[i] as PdfCosDictionary;

				if (cosViewport != null)
				{
					PdfNumberFormat viewport = new PdfNumberFormat(cosViewport);
					// Calling the base method bypasses the override below, so entries already in
					// the array are not inserted again.
					base.InsertItem(Count, viewport);
				}
			}
		}

		internal PdfCosArray CosArray
		{
			get { return cosArray; }
		}

		/// <summary>
		/// Inserts an element into the <see cref="System.Collections.ObjectModel.Collection&lt;PdfNumberFormat&gt;"></see> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="numberFormat">The number format.</param>
		protected override void InsertItem(int index, PdfNumberFormat numberFormat)
		{
			base.InsertItem(index, numberFormat);

			// The identity check keeps an already-present dictionary from being added twice. A new
			// one goes in at the same index as in the list.
			if (cosArray.IndexOf(numberFormat.CosDictionary) == -1)
			{
				cosArray.Insert(index, numberFormat.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="viewport">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, PdfNumberFormat viewport)
		{
			// The previous dictionary in the PDF array is replaced by the new one at its position.
			PdfNumberFormat previous = this[index];
			base.SetItem(index, viewport);
			int cosIndex = cosArray.IndexOf(previous.CosDictionary);
			if (cosIndex != -1)
			{
				cosArray.Remove(previous.CosDictionary);
				cosArray.Insert(cosIndex, viewport.CosDictionary);
			}
		}

		/// <summary>
		/// Removes an element at the specified index of the <see cref="System.Collections.ObjectModel.Collection&lt;PdfNumberFormat&gt;"></see>.
		/// </summary>
		/// <param name="index">The the zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is captured first because its index no longer refers to it after the base
			// removal.
			PdfNumberFormat numberFormat = this[index];

			base.RemoveItem(index);

			// This removes the first array entry that is this same dictionary.
			cosArray.Remove(numberFormat.CosDictionary);
		}

		/// <summary>
		/// Removes all elements from the <see cref="System.Collections.ObjectModel.Collection&lt;PdfNumberFormat&gt;"></see>.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

			cosArray.Clear();
		}
	}
}
