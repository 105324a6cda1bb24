/*
 * Keeps a page's annotation list and the page's Annots array in step. Each insert, replace, remove
 * or move acts on both, and sets or clears the annotation's Page and its P back-reference.
 * Positions in the list must match positions in Annots, because every operation addresses both by
 * the same index.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	public class PdfAnnotationCollection : Collection<PdfAnnotation>
	{
		private PdfPage page;

		internal PdfAnnotationCollection(PdfPage page)
		{
			this.page = page;
		}

		protected override void InsertItem(int index, PdfAnnotation newItem)
		{
			// An annotation that is already in the list is ignored, so adding it twice has no
			// effect.
			if (IndexOf(newItem) == -1)
			{
				PdfCosArray annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
				if (annots == null)
				{
					annots = new PdfCosArray();
					this.page.ContentStreamContainer[PdfNames.Annots] = annots;
				}

				base.InsertItem(index, newItem);
				newItem.Page = this.page;
				// If Annots already holds the dictionary, it is neither inserted again nor given a
				// P entry.
				if (annots.IndexOf(newItem.SearchConnection) == -1)
				{
					annots.Insert(index, newItem.SearchConnection);
					newItem.SearchConnection[PdfNames.P] = this.page.ContentStreamContainer;
				}
			}
		}

		protected override void SetItem(int index, PdfAnnotation newItem)
		{
			this.Items[index].Page = null;
			base.SetItem(index, newItem);
			newItem.Page = this.page;
			var annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			if (annots == null)
			{
				annots = new PdfCosArray();
				this.page.ContentStreamContainer[PdfNames.Annots] = annots;
			}
			annots[index] = newItem.SearchConnection;
			newItem.SearchConnection[PdfNames.P] = this.page.ContentStreamContainer;
		}

		protected override void RemoveItem(int index)
		{
			this.Items[index].Page = null;
			base.RemoveItem(index);
			(this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray).RemoveAt(index);
		}

		protected override void ClearItems()
		{
			// Clearing drops each P entry and then the whole Annots key.
			for (int i = this.Count - 1; i >= 0; i--)
			{
				this[i].SearchConnection[PdfNames.P] = null;
			}

			this.page.ContentStreamContainer[PdfNames.Annots] = null;
			base.ClearItems();
		}

		public bool MoveAnnotation(PdfAnnotation annotation, int step)
		{
			int position = IndexOf(annotation);

			// With three items, moving position 2 by +1 gives 3, which is not below Count, so it
			// returns false; moving position 0 by -1 fails the same way.
			if (position == -1 || step == 0 || position + step < 0 && step < 0 || position + step >= Count && step > 0)
			{
				return false;
			}

			// The base methods skip the overrides, so Page and P stay untouched during the move.
			base.RemoveItem(position);
			base.InsertItem(position + step, annotation);

			var annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			var item = annots[position];
			annots.RemoveAt(position);
			annots.Insert(position + step, item);

			return true;
		}
	}
}
