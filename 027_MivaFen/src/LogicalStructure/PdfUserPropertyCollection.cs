using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents user property collection.
	/// </summary>
	public class PdfUserPropertyCollection : Collection<PdfUserProperty>
	{
		private PdfCosArray _cosArray;
		
		/// <summary>
		/// Initializes a new instance of the PdfUserPropertyCollection class.
		/// </summary>
		public PdfUserPropertyCollection()
		{
			_cosArray = new PdfCosArray();
		}

		internal PdfUserPropertyCollection(PdfCosArray cosArray)
		{
			// The array is shared with the document, so edits write through to it.
			_cosArray = cosArray;
		}

		internal PdfCosObject CosDictionary
		{
			get
			{
				return _cosArray;
			}
		}

		/// <summary>
		/// Inserts user property into collection at specified index.
		/// </summary>
		/// <param name="index">Index at which user property should be inserted.</param>
		/// <param name="newItem">User property to insert.</param>
		protected override void InsertItem(int index, PdfUserProperty newItem)
		{
			// The list and the array change at the same index every time, so position i in each
			// refers to the same property.
			base.InsertItem(index, newItem);
			_cosArray.Insert(index, newItem.CosDictionary);
		}

		/// <summary>
		/// Updates user property at specified index.
		/// </summary>
		/// <param name="index">Index of user property to update.</param>
		/// <param name="newItem">New item.</param>
		protected override void SetItem(int index, PdfUserProperty newItem)
		{
			base.SetItem(index, newItem);
			_cosArray[index] = newItem.CosDictionary;
		}

		/// <summary>
		/// Removes user property from collection.
		/// </summary>
		/// <param name="index">Index of property to remove.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_cosArray.RemoveAt(index);
		}

		/// <summary>
		/// Clears user property collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			_cosArray.Clear();
		}
	}
}
