using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents the collection of objects describing range of pages with the same page labeling style.
    /// </summary>
    public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
    {
        private PdfCosDictionary cosDocCatalog;

        #region internal PdfPageLabelingRangeCollection(PdfCosDictionary cosDocCatalog)

        internal PdfPageLabelingRangeCollection(PdfCosDictionary cosDocCatalog)
        {
            this.cosDocCatalog = cosDocCatalog;
            // Without a /PageLabels dictionary the collection starts empty and nothing is created
            // until an item is added.
            var labelDict = cosDocCatalog[PdfNames.PageLabels] as PdfCosDictionary;
            if (labelDict != null)
            {
                LoadLabel(labelDict);
            }
        }

        #endregion internal PdfPageLabelingRangeCollection(PdfCosDictionary cosDocCatalog)

        #region private void LoadLabel(PdfCosDictionary cosLabelDictionary)

        /// <summary>
        /// Walks the number tree depth first, loading /Kids before this node's own /Nums, so ranges
        /// appear in tree order.
        /// </summary>
        private void LoadLabel(PdfCosDictionary cosLabelDictionary)
        {
            var kidArray = cosLabelDictionary[PdfNames.Kids] as PdfCosArray;
            if (kidArray != null)
            {
                for (var i = 0; i < kidArray.Length; i++)
                {
                    var kidDictionary = kidArray[i] as PdfCosDictionary;
                    if (kidDictionary != null)
                    {
                        LoadLabel(kidDictionary);
                    }
                }
            }

            var nums = cosLabelDictionary[PdfNames.Nums] as PdfCosArray;
            if (nums != null)
            {
                // Stops at Length - 1 so an odd trailing key without a value is ignored; e.g. 5
                // entries give pairs at 0 and 2 only.
                for (var i = 0; i < nums.Length - 1; i += 2) // 2 items (key-value pairs because of dictionary)
                {
                    var key = nums.GetElementAsInteger(i);
                    // A value that is not a dictionary gives a range with a null dictionary.
                    var pageLabelingRange = new PdfPageLabelingRange(nums[i + 1] as PdfCosDictionary);
                    pageLabelingRange.DocumentPageNumber = key;
                    // Uses the base insert so loading does not write the pairs back into /Nums.
                    base.InsertItem(Count, pageLabelingRange);
                }
            }
        }

        #endregion private void LoadLabel(PdfCosDictionary cosLabelDictionary)

        #region private PdfCosArray GetNums(bool create)

        /// <summary>
        /// With create false this returns null rather than adding /PageLabels or /Nums to the
        /// catalog.
        /// </summary>
        private PdfCosArray GetNums(bool create)
        {
            PdfCosArray nums = null;
            var labels = cosDocCatalog[PdfNames.PageLabels] as PdfCosDictionary;
            if (labels == null && create)
            {
                labels = new PdfCosDictionaryContainer();
                cosDocCatalog[PdfNames.PageLabels] = labels;
            }

            if (labels != null && labels[PdfNames.Kids] is PdfCosArray)
            {
                // A tree with /Kids is rewritten as a single root /Nums holding the current ranges.
                labels = new PdfCosDictionaryContainer();
                cosDocCatalog[PdfNames.PageLabels] = labels;
                var flatNums = new PdfCosArray();
                foreach (var item in this)
                {
                    flatNums.Insert(flatNums.Length, new PdfCosNumber(item.DocumentPageNumber));
                    flatNums.Insert(flatNums.Length, item.CosDictionary);
                }

                labels[PdfNames.Nums] = flatNums;
            }

            if (labels != null)
            {
                nums = labels[PdfNames.Nums] as PdfCosArray;
                if (nums == null && create)
                {
                    nums = new PdfCosArray();
                    labels[PdfNames.Nums] = nums;
                }
            }

            return nums;
        }

        #endregion private PdfCosArray GetNums(bool create)

        #region protected virtual void InsertItem(int index, PdfPageLabelingRange newItem)

        /// <summary>
        /// Inserts an element into the <see cref="Collection&lt;T&gt;"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem"/> should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.-or- <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
        /// </exception>
        protected override void InsertItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new System.ArgumentNullException("PageLabelingRange");
            }

            var nums = GetNums(true);
            base.InsertItem(index, newItem);
            // Each item takes two slots, key then value, so item 3 sits at slots 6 and 7.
            nums.Insert(2 * index, new PdfCosNumber(newItem.DocumentPageNumber));
            nums.Insert(2 * index + 1, newItem.CosDictionary);
        }

        #endregion protected virtual void InsertItem(int index, PdfPageLabelingRange newItem)

        #region protected virtual void SetItem(int index, PdfPageLabelingRange newItem)

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.-or- <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
        /// </exception>
        protected override void SetItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new System.ArgumentNullException("PageLabelingRange");
            }

            base.SetItem(index, newItem);
            var nums = GetNums(true);
            // The key is taken from DocumentPageNumber at this moment; changing that property
            // later does not update /Nums.
            nums[2 * index] = new PdfCosNumber(newItem.DocumentPageNumber);
            nums[2 * index + 1] = newItem.CosDictionary;
        }

        #endregion protected virtual void SetItem(int index, PdfPageLabelingRange newItem)

        #region protected virtual void RemoveItem(int index)

        /// <summary>
        /// Removes the element at the specified index of the <see cref="Collection&lt;T&gt;"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.-or- <paramref name="index"/> is equal to or greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
        /// </exception>
        protected override void RemoveItem(int index)
        {
            var nums = GetNums(false);
            base.RemoveItem(index);
            if (nums != null)
            {
                // After the key is removed the value shifts down into slot 2 * index, so the same
                // slot is removed twice.
                nums.RemoveAt(2 * index); // key
                nums.RemoveAt(2 * index); // value
            }
        }

        #endregion protected virtual void RemoveItem(int index)

        #region protected virtual void ClearItems()

        /// <summary>
        /// Removes all elements from the <see cref="Collection&lt;T&gt;"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            var nums = GetNums(false);
            if (nums != null)
            {
                // Leaves an empty /Nums array in /PageLabels rather than removing the dictionary.
                nums.Clear();
            }
        }

        #endregion protected virtual void ClearItems()
    }
}
