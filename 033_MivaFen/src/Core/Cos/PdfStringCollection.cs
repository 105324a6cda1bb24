using System.ComponentModel;
using MivaFen.Core;
using System.Collections.ObjectModel;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents a list of strings.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfStringCollection : Collection<string>
	{
		/// <summary>
		/// Mirrors the base list one to one: every insert, set, remove and clear is applied to
		/// both, so an index in the list is the same index in the array.
		/// </summary>
		private PdfCosArray arrayInternal;

		/// <summary>
		/// Initializes a new instance of the PdfStringCollection class.
		/// </summary>
		public PdfStringCollection()
		{
			arrayInternal = new PdfCosArray();
		}

		internal PdfStringCollection(PdfCosArray cosArray)
		{
			arrayInternal = cosArray;

			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosString cosString = cosArray[i] as PdfCosString;

				if (cosString != null)
				{
					// Calls the base insert directly so the loaded entries are not written back
					// into the array they came from.
					base.InsertItem(i, cosString.Value);
				}
				else
				{
					// Entries that are not strings are kept as null so later indexes still line up
					// with the array.
					base.InsertItem(i, null);
				}
			}
		}

		internal PdfCosObject CosObject
		{
			get
			{
				return arrayInternal;
			}
		}

		/// <summary>
		/// Inserts an element into the PdfStringCollection at the specified index.
		/// </summary>
		/// <param name="index">The index at which newItem should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, string newItem)
		{
			base.InsertItem(index, newItem);

			PdfCosObject cosObject;

			if (newItem == null)
			{
				// A null item is stored as a PDF null object, keeping the array the same length as
				// the list.
				cosObject = PdfCosNull.PrintDockingPane;
			}
			else
			{
				cosObject = new PdfCosString(newItem);
			}

			arrayInternal.Insert(index, cosObject);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>

		protected override void SetItem(int index, string newItem)
		{
			base.SetItem(index, newItem);

			PdfCosObject cosObject;

			if (newItem == null)
			{
				cosObject = PdfCosNull.PrintDockingPane;
			}
			else
			{
				cosObject = new PdfCosString(newItem);
			}

			arrayInternal[index] = cosObject;
		}

		/// <summary>
		/// Removes the element at the specified index of the PdfStringCollection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The base list changes first, so a bad index throws there and the array is left
			// untouched.
			base.RemoveItem(index);
			arrayInternal.RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements from the PdfStringCollection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			arrayInternal.Clear();
		}
	}
}
