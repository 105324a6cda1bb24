/*
 * The item list of a choice field. It mirrors every insert, replace and removal into the owner's
 * Opt array as [export, display] pairs, which keeps the two aligned by index. The owner sets
 * GenerateIcon while loading from Opt, so those items are added without being written back.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
	public class PdfListItemCollection : Collection<PdfListItem>
	{
		private PdfListField owner;
		private bool isLoading;

		internal PdfListItemCollection(PdfListField owner)
		{
			this.owner = owner;
		}

		internal bool GenerateIcon
		{
			get { return this.isLoading; }
			set { this.isLoading = value; }
		}

		protected override void InsertItem(int index, PdfListItem newItem)
		{
			// Opt is read from the owner's dictionary on each edit, so it must already be an array
			// there.
			if (!this.isLoading)
			{
				PdfCosArray options = this.owner.OpenToolbar[PdfNames.Opt] as PdfCosArray;
				PdfCosArray option = new PdfCosArray();
				option.Add(new PdfCosString(newItem.Value));
				option.Add(new PdfCosString(newItem.Name));

				options.Insert(index, option);
			}
			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfListItem newItem)
		{
			if (!this.isLoading)
			{
				PdfCosArray options = this.owner.OpenToolbar[PdfNames.Opt] as PdfCosArray;
				PdfCosArray option = new PdfCosArray();
				option.Add(new PdfCosString(newItem.Value));
				option.Add(new PdfCosString(newItem.Name));

				options[index] = option;
			}
			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			if (!this.isLoading)
			{
				(this.owner.OpenToolbar[PdfNames.Opt] as PdfCosArray).RemoveAt(index);
			}
			base.RemoveItem(index);
		}

		/// <summary>
		/// Clearing empties Opt even while loading.
		/// </summary>
		protected override void ClearItems()
		{
			(this.owner.OpenToolbar[PdfNames.Opt] as PdfCosArray).Clear();
			base.ClearItems();
		}

		/// <summary>
		/// Returns the first index whose export value equals the text, using ordinal string
		/// equality, or -1 when none matches.
		/// </summary>
		internal int AttachEmulator(string value)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Value == value)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
