using System;
using System.Linq;
using MivaFen.Core;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents collection of PdfListItem objects for a form field.
	/// </summary>
	public class PdfListItemCollection : Collection<PdfListItem>
	{
		#region Private Fields         
		private PdfListField owner;
		private bool isLoading;
		#endregion

		#region Constructor
		internal PdfListItemCollection(PdfListField owner)
		{            
            this.owner = owner;
		}
        #endregion

		#region Internal Properties
		internal bool Register
		{
			get { return this.isLoading; }
			set { this.isLoading = value; }
		}
		#endregion

		#region Protected Methods		
		/// <summary>
		/// Inserts the list box item into collection.
		/// </summary>
		/// <param name="index">Index of the item to insert.</param>
		/// <param name="newItem">Item to insert.</param>
		protected override void InsertItem(int index, PdfListItem newItem)
		{
			// While the owner is loading from Opt, the dictionary is left alone so entries are not
			// duplicated.
			if (!this.isLoading)
			{
				PdfCosArray optsArr = this.owner.FindPlugin[PdfNames.Opt] as PdfCosArray;

				PdfCosArray newOptionArr = new PdfCosArray();
				// The Opt pair is written as value first, then name, which matches how
				// PopulateField reads element 0 and element 1.
				newOptionArr.Add(new PdfCosString(newItem.Value));
				newOptionArr.Add(new PdfCosString(newItem.Name));

				// Opt is assumed to exist and to stay aligned index-for-index with this
				// collection.
				optsArr.Insert(index, newOptionArr);
			}

			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Sets the value of the list box item at the specified index.
		/// </summary>
		/// <param name="index">Index of the item to set.</param>
		/// <param name="newItem">New value of the item.</param>
		protected override void SetItem(int index, PdfListItem newItem)
		{
			if (!this.isLoading)
			{
				PdfCosArray optsArr = this.owner.FindPlugin[PdfNames.Opt] as PdfCosArray;

				PdfCosArray newOptionArr = new PdfCosArray();
				newOptionArr.Add(new PdfCosString(newItem.Value));
				newOptionArr.Add(new PdfCosString(newItem.Name));

				optsArr[index] = newOptionArr;
			}

			base.SetItem(index, newItem);
		}

		/// <summary>
		/// Removes the list box item from the collection at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		protected override void RemoveItem(int index)
		{
			if (!this.isLoading)
			{
				PdfCosArray optsArr = this.owner.FindPlugin[PdfNames.Opt] as PdfCosArray;
				optsArr.RemoveAt(index);
			}

			base.RemoveItem(index);
		}

		/// <summary>
		/// Removes all list box item from collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Unlike the other overrides, this ignores the loading flag and always empties Opt.
			PdfCosArray optsArr = this.owner.FindPlugin[PdfNames.Opt] as PdfCosArray;
			optsArr.Clear();

			base.ClearItems();
		}
		#endregion

		#region Internal or Private Methods
		internal int DeployDatabase(string value)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// This is an ordinal match on the export value. It returns the first index found,
				// or -1 when nothing matches.
				if (this.Items[i].Value == value)
				{
					return i;
				}
			}

			return  - 1;
		}
		#endregion					
	}
}
