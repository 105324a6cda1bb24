/*
 * Keeps a page's annotation list and the page dictionary's Annots array in step, so that index i
 * in the collection and index i in the array refer to the same annotation. Each override edits
 * both sides and sets or clears the annotation's Page link. MoveAnnotation reorders both sides
 * without those side effects.
 */
namespace MivaFen.Annotations
{
    using System.Collections.ObjectModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    public class PdfAnnotationCollection : Collection<PdfAnnotation>
    {
        private PdfPage page;

        internal PdfAnnotationCollection(PdfPage page)
        {
            this.page = page;
        }

        protected override void InsertItem(int index, PdfAnnotation newItem)
        {
            // An annotation already in the list is ignored, so inserting it twice changes nothing.
            if (this.IndexOf(newItem) == -1)
            {
                // Annots is created lazily on the first insert and stored on the page.
                PdfCosArray cosArray = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

                if (cosArray == null)
                {
                    cosArray = new PdfCosArray();
                    this.page.ContentStreamContainer[PdfNames.Annots] = cosArray;
                }

                base.InsertItem(index, newItem);

                newItem.Page = this.page;

                // The annotation's dictionary is added only if the array does not already hold it,
                // and its P entry then points back at the page dictionary.
                if (cosArray.IndexOf(newItem.DetachIcon) == -1)
                {
                    cosArray.Insert(index, newItem.DetachIcon);
                    newItem.DetachIcon[PdfNames.P] = this.page.ContentStreamContainer;
                }
            }
        }

        protected override void SetItem(int index, PdfAnnotation newItem)
        {
            // The replaced annotation loses its page link before its slot is overwritten in both
            // lists.
            this.Items[index].Page = null;

            base.SetItem(index, newItem);

            newItem.Page = this.page;

            PdfCosArray cosArray = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

            if (cosArray == null)
            {
                cosArray = new PdfCosArray();
                this.page.ContentStreamContainer[PdfNames.Annots] = cosArray;
            }

            cosArray[index] = newItem.DetachIcon;
            newItem.DetachIcon[PdfNames.P] = this.page.ContentStreamContainer;
        }

        protected override void RemoveItem(int index)
        {
            this.Items[index].Page = null;

            base.RemoveItem(index);

            // Assumes Annots exists and lines up with the list. This holds when items came in
            // through this collection.
            PdfCosArray cosArray = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

            cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // Clears each annotation's P back-reference before the whole Annots entry is dropped
            // from the page.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                this[i].DetachIcon[PdfNames.P] = null;
            }

            this.page.ContentStreamContainer[PdfNames.Annots] = null;

            base.ClearItems();
        }

        public bool MoveAnnotation(PdfAnnotation annotation, int step)
        {
            int currentIndex = this.IndexOf(annotation);

            // Refuses unknown annotations, a zero step, and targets outside 0..Count-1. With three
            // items, moving index 1 by a step of 1 lands at 2, while a step of 2 is refused.
            if (currentIndex == -1 || step == 0 || (currentIndex + step < 0 && step < 0) || (currentIndex + step >= this.Count && step > 0))
            {
                return false;
            }

            // Calling the base methods skips the overrides, so Page links stay in place and Annots
            // is edited by hand below.
            base.RemoveItem(currentIndex);
            base.InsertItem(currentIndex + step, annotation);

            PdfCosArray cosArray = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

            PdfCosObject ao = cosArray[currentIndex];
            cosArray.RemoveAt(currentIndex);
            cosArray.Insert(currentIndex + step, ao);

            return true;
        }
    }
}
