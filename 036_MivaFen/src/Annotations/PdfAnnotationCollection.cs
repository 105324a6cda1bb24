using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a collection of annotations in a PDF page.
    /// </summary>
    public class PdfAnnotationCollection : Collection<PdfAnnotation>
    {
        /// <summary>
        /// The page whose Annots array this collection mirrors. Item i here and entry i in Annots
        /// must always refer to the same annotation.
        /// </summary>
        private PdfPage container;

        internal PdfAnnotationCollection(PdfPage container)
        {
            this.container = container;
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:PdfAnnotationCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, PdfAnnotation newItem)
        {
            // Adding an annotation that is already present does nothing, so it is never listed
            // twice.
            if (this.IndexOf(newItem) == -1)
            {
                PdfCosArray annots = this.container.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
                if (annots == null)
                {
                    annots = new PdfCosArray();
                    this.container.ContentStreamContainer[PdfNames.Annots] = annots;
                }
                base.InsertItem(index, newItem);
                newItem.Page = this.container;
                // The COS dictionary is inserted at the same index as the item so the two lists
                // stay parallel. Its P entry is then pointed back at this page.
                if (annots.IndexOf(newItem.UnregisterOutline) == -1)
                {
                    annots.Insert(index, newItem.UnregisterOutline);
                    newItem.UnregisterOutline[PdfNames.P] = this.container.ContentStreamContainer;
                }
            }
        }

        /// <summary>
        /// Replaces the annotation at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the annotation to replace.</param>
        /// <param name="newItem">The new value for the annotation.</param>
        protected override void SetItem(int index, PdfAnnotation newItem)
        {
            // The annotation being replaced is detached from the page before the new one takes its
            // slot.
            this.Items[index].Page = null;
            base.SetItem(index, newItem);
            newItem.Page = this.container;
            PdfCosArray annots = this.container.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            if (annots == null)
            {
                annots = new PdfCosArray();
                this.container.ContentStreamContainer[PdfNames.Annots] = annots;
            }
            // Overwrites Annots at the same index, keeping it in step with Items.
            annots[index] = newItem.UnregisterOutline;
            newItem.UnregisterOutline[PdfNames.P] = this.container.ContentStreamContainer;
        }

        /// <summary>
        /// Removes the annotation at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the annotation to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Items and Annots are removed at the same index, so their order must already match.
            this.Items[index].Page = null;
            base.RemoveItem(index);
            PdfCosArray annots = this.container.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            annots.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:PdfAnnotationCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            // Clears every annotation's back reference to the page, then drops the whole Annots
            // entry instead of emptying it.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                this[i].UnregisterOutline[PdfNames.P] = null;
            }
            this.container.ContentStreamContainer[PdfNames.Annots] = null;
            base.ClearItems();
        }

        /// <summary>
        /// Moves specified annotation up or down in PDF annotation collection.
        /// </summary>
        /// <param name="annotation">Specified annotation.</param>
        /// <param name="step">positive value moves annotation up, negative - down.</param>
        /// <returns>true if annotation was moved</returns>
        public bool MoveAnnotation(PdfAnnotation annotation, int step)
        {
            // Moves the annotation by step positions. For example, index 2 with step -1 ends at
            // index 1. Moves that would leave the list return false and change nothing.
            int index = this.IndexOf(annotation);
            if (index == -1 || step == 0)
            {
                return false;
            }
            if (index + step < 0 && step < 0)
            {
                return false;
            }
            if (index + step >= this.Count && step > 0)
            {
                return false;
            }
            // Calls the base implementations so the annotation's page link and the Annots array
            // are not touched here. The array is reordered separately below, the same way.
            base.RemoveItem(index);
            base.InsertItem(index + step, annotation);

            PdfCosArray annots = this.container.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            PdfCosObject cosObject = annots[index];
            annots.RemoveAt(index);
            annots.Insert(index + step, cosObject);
            return true;
        }
    }
}
