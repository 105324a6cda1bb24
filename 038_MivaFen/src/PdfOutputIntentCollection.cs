using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen
{
	/// <summary>
	/// Represents a collection of <see cref="PdfOutputIntent"/> objects.
	/// </summary>
	public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
	{
		private PdfCosArray intentsArray;

		#region Constructors

		/// <summary>
		/// Initializes new <see cref="PdfOutputIntentCollection"/> instance.
		/// </summary>
		public PdfOutputIntentCollection()
		{
			intentsArray = new PdfCosArray();
		}

		internal PdfOutputIntentCollection(PdfCosArray intentsArray)
		{
			this.intentsArray = intentsArray;
			// Entries that are not dictionaries are skipped, so the item count can be lower than
			// the array length. After that, index-based edits address different positions in the
			// two lists.
			int intentsLength = intentsArray.Length;
			for (int i = 0; i < intentsLength; i++)
			{
				PdfCosDictionary result = intentsArray[i] as PdfCosDictionary;
				if (result != null)
				{
					PdfOutputIntent intent = new PdfOutputIntent(result);
					// base.InsertItem is called so the loaded items are not inserted into the
					// array a second time.
					base.InsertItem(base.Count, intent);
				}
			}
		}
		#endregion

		#region Internal Properties

		internal PdfCosArray DetachQueue
		{
			get
			{
				return intentsArray;
			}
			set
			{
				intentsArray = value;
			}
		}

		#endregion

		/// <summary>
		/// Inserts an element into the <see cref="PdfOutputIntentCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which newItem should be inserted. Index range 0..Count - 1.</param>
		/// <param name="newItem">The <see cref="PdfOutputIntent"/> to insert.</param>
		protected override void InsertItem(int index, PdfOutputIntent newItem)
		{
			// An intent already present is silently ignored: neither the list nor the array
			// changes.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				// The COS array is updated after the managed list, so index positions match only
				// while both start out aligned.
				intentsArray.Insert(index, newItem.ExtractWindow);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace. Index range 0..Count - 1.</param>
		/// <param name="newItem">The new value for the <see cref="PdfOutputIntent"/>.</param>
		protected override void SetItem(int index, PdfOutputIntent newItem)
		{
			base.SetItem(index, newItem);
			intentsArray[index] = newItem.ExtractWindow;
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="PdfOutputIntentCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be removed. Index range 0..Count - 1.</param>
		protected override void RemoveItem(int index)
		{
			// The same index is removed from both lists, which assumes they are aligned.
			base.RemoveItem(index);
			intentsArray.RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements from the <see cref="PdfOutputIntentCollection"/>.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			intentsArray.Clear();
		}
	}
}
