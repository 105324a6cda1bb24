using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a collection of <see cref="PdfViewport"/> items. 
	/// </summary>
	public class PdfViewportCollection : Collection<PdfViewport>
	{
		/// <summary>
		/// This PDF array mirrors the list. Insert, remove and clear update both.
		/// </summary>
		private PdfCosArray cosArray;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfViewportCollection"/> class.
		/// </summary>
		public PdfViewportCollection()
		{
			cosArray = new PdfCosArray();
		}

		internal PdfViewportCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			// Entries that are not dictionaries get no viewport. Kept entries are appended in
			// array order.
			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosDictionary cosViewport = cosArray[i] as PdfCosDictionary;

				if (cosViewport != null)
				{
					PdfViewport viewport = new PdfViewport(cosViewport);
					// The base call bypasses the override, so existing dictionaries are not
					// inserted into the array again.
					base.InsertItem(Count, viewport);
				}
			}
		}

		internal PdfCosArray CosArray
		{
			get { return cosArray; }
		}

		/// <summary>
		/// Inserts an element into the <see cref="System.Collections.ObjectModel.Collection&lt;PdfViewport&gt;"></see> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newViewport">The viewport.</param>
		protected override void InsertItem(int index, PdfViewport newViewport)
		{
			base.InsertItem(index, newViewport);

			// The identity check keeps a viewport already in the array from being added twice.
			if (cosArray.IndexOf(newViewport.CosDictionary) == -1)
			{
				cosArray.Insert(index, newViewport.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="viewport">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, PdfViewport viewport)
		{
			// The array entry of the replaced viewport is swapped for the new dictionary in place.
			PdfViewport oldViewport = this[index];
			int cosIndex = cosArray.IndexOf(oldViewport.CosDictionary);

			base.SetItem(index, viewport);

			if (cosIndex != -1)
			{
				cosArray.Remove(oldViewport.CosDictionary);
				cosArray.Insert(cosIndex, viewport.CosDictionary);
			}
		}

		/// <summary>
		/// Removes an element at the specified index of the <see cref="System.Collections.ObjectModel.Collection&lt;PdfViewport&gt;"></see>.
		/// </summary>
		/// <param name="index">The the zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is read before removal because the index no longer points to it afterwards.
			PdfViewport viewport = this[index];

			base.RemoveItem(index);

			cosArray.Remove(viewport.CosDictionary);
		}

		/// <summary>
		/// Removes all elements from the <see cref="System.Collections.ObjectModel.Collection&lt;PdfViewport&gt;"></see>.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

			// The array is emptied after the list, so both end empty.
			cosArray.Clear();
		}
	}
}
