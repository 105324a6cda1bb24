using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents the collection of PDF page annotations.
	/// </summary>
	public class PdfAnnotationCollection : Collection<PdfAnnotation>
	{
		private PdfPage _page;

		/// <summary>
		/// Creates new instance of the PdfAnnotationCollection class.
		/// </summary>
		internal PdfAnnotationCollection(PdfPage page)
		{
			_page = page;
		}

		/// <summary>
		/// Inserts an element into the Collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The item to insert.</param>
		protected override void InsertItem(int index, PdfAnnotation newItem)
		{
			// Adding an annotation already in the list is silently ignored.
			if (this.IndexOf(newItem) == -1)
			{
				PdfCosArray annotationsArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
				if (annotationsArray == null)
				{
					annotationsArray = new PdfCosArray();
					_page.ContentStreamContainer[PdfNames.Annots] = annotationsArray;
				}

				// The managed list and the page's Annots array must stay index-aligned, because
				// later edits address both by the same index.
				base.InsertItem(index, newItem);

				newItem.Page = _page;

				// The dictionary may already be in Annots when the page was loaded; it is not
				// inserted twice.
				if (annotationsArray.IndexOf(newItem.DetachDialog) == -1)
				{
					annotationsArray.Insert(index, newItem.DetachDialog);
					newItem.DetachDialog[PdfNames.P] = _page.ContentStreamContainer;
				}
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be replaced.</param>
		/// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>
		protected override void SetItem(int index, PdfAnnotation newItem)
		{
			// The replaced annotation is detached from the page before the new one takes its slot.
			this.Items[index].Page = null;
			base.SetItem(index, newItem);
			newItem.Page = _page;

			PdfCosArray annotationsArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			if (annotationsArray == null)
			{
				annotationsArray = new PdfCosArray();
				_page.ContentStreamContainer[PdfNames.Annots] = annotationsArray;
			}

			annotationsArray[index] = newItem.DetachDialog;
			newItem.DetachDialog[PdfNames.P] = _page.ContentStreamContainer;
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			this.Items[index].Page = null;
			base.RemoveItem(index);

			PdfCosArray annotationsArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			// This assumes Annots exists, which holds as long as every item was added through this
			// collection.
			annotationsArray.RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements from the Collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Each annotation loses its back-reference to the page before Annots is dropped.
			for (int i = this.Count - 1; i >= 0; i--)
			{
				this[i].DetachDialog[PdfNames.P] = null;
			}

			_page.ContentStreamContainer[PdfNames.Annots] = null;

			base.ClearItems();
		}

		/// <summary>
		/// Moves the specified annotation in the collection by the specified step.
		/// </summary>
		/// <param name="annotation">The annotation to be moved.</param>
		/// <param name="step">The move step.</param>
		public bool MoveAnnotation(PdfAnnotation annotation, int step)
		{
			int index = this.IndexOf(annotation);
			// A move that would go past either end is refused rather than clamped; for example,
			// index 2 with step 5 in a list of 4 returns false.
			if (index == -1 || step == 0 || (index + step < 0 && step < 0) || (index + step >= this.Count && step > 0))
			{
				return false;
			}

			// The base methods are called directly so the overrides do not detach the page or edit
			// Annots a second time.
			base.RemoveItem(index);
			base.InsertItem(index + step, annotation);

			PdfCosArray annotationsArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

			// Annots is shifted by the same step so that it keeps the same order as the list.
			PdfCosObject o = annotationsArray[index];
			annotationsArray.RemoveAt(index);
			annotationsArray.Insert(index + step, o);
			return true;
		}
	}
}
