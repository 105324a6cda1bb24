using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;
using MivaFen.StandardSecurity;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Associated pdf annotation collection.
    /// </summary>
    public class PdfAnnotationCollection : Collection<PdfAnnotation>
    {
        internal PdfAnnotationCollection(PdfPage page)
        {
            _page = page;
        }

        private PdfPage _page;

        /// <summary>
        /// Inserts an element into the System.Collections.ObjectModel.Collection&lt;T&gt; at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        protected override void InsertItem(int index, PdfAnnotation newItem)
        {
            // Inserting an annotation that is already in the collection is silently ignored.
            if (IndexOf(newItem) == -1)
            {
                // The /Annots array is created on first use.
                var annots = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
                if (annots == null)
                {
                    annots = new PdfCosArray();
                    _page.ContentStreamContainer[PdfNames.Annots] = annots;
                }
                base.InsertItem(index, newItem);
                newItem.Page = _page;
                // The node is placed at the same index as in the collection. If it is already in
                // the array, only the collection gains the item.
                if (annots.IndexOf(newItem.GenerateTreeNode) == -1)
                {
                    annots.Insert(index, newItem.GenerateTreeNode);
                    newItem.GenerateTreeNode[PdfNames.P] = _page.ContentStreamContainer;
                }
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfAnnotation newItem)
        {
            // The replaced annotation is detached before the new one is attached.
            PdfAnnotation oldItem = Items[index];
            oldItem.Page=null;
            base.SetItem(index, newItem);
            newItem.Page = _page;
            var annots = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            if (annots == null)
            {
                annots = new PdfCosArray();
                _page.ContentStreamContainer[PdfNames.Annots] = annots;
            }
            // This relies on the array position matching the collection position.
            annots[index] = newItem.GenerateTreeNode;
            newItem.GenerateTreeNode[PdfNames.P] =  _page.ContentStreamContainer;   
        }

        /// <summary>
        /// Removes the element at the specified index of the System.Collections.ObjectModel.Collection&lt;T&gt;.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfAnnotation oldItem = Items[index];
            oldItem.Page = null;
            base.RemoveItem(index);
            // This relies on /Annots holding this item at the same index as the collection.
            var annots = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            annots.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the System.Collections.ObjectModel.Collection&lt;T&gt;.
        /// </summary>
        protected override void ClearItems()
        {
            // Each node's /P back-link to the page is cleared before the array itself is dropped.
            for (int i = Count - 1;i>=0;i--)
            {
                this[i].GenerateTreeNode[PdfNames.P] = null;
            }
            _page.ContentStreamContainer[PdfNames.Annots] = null;
            base.ClearItems();
        }

        /// <summary>
        /// Moves the annotation within the collection by the specified number of positions.
        /// </summary>
        public bool MoveAnnotation(PdfAnnotation annotation, int step)
        {
            //remove and insert annotation
            int i = IndexOf(annotation);

            // Returns false for an unknown annotation, a zero step, or a target outside
            // 0..Count-1. Example: with Count 3 and i 1, step 1 moves to 2, and step 2 returns
            // false.
            if (i == -1 || step == 0 || (i + step < 0 && step<0) || ((i + step) >= this.Count && step>0))
            {
                return false;
            }
            // The base methods skip this class's overrides, so Page and /Annots are not touched
            // here. The array is reordered by hand below instead.
            base.RemoveItem(i);
            base.InsertItem((i + step), annotation);
            //update underling annotation array 
            var annots = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            PdfCosObject p = annots[i];
            annots.RemoveAt(i);
            annots.Insert((i + step), p);

            return true;
        }
    }
}
