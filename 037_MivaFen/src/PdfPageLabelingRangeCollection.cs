using System;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen
{
    /// <summary>
    /// Represents the collection of the PdfPageLabelingRange objects.
    /// </summary>
    public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
    {
        private PdfCosDictionary header;

        /// <summary>
        /// Creates page labeling range collection based on the header dictionary.
        /// </summary>
        /// <param name="header">Header dictionary. It could be PdfPage dictionary or PdfDocument catalog dictionary.</param>
        internal PdfPageLabelingRangeCollection(PdfCosDictionary header)
        {
            // The header is kept so later edits can find or create the PageLabels entry on the
            // same dictionary the ranges were read from.
            this.header = header;
            PdfCosDictionary pageLabels = header[Core.PdfNames.PageLabels] as PdfCosDictionary;

            // When the header has no PageLabels entry, the collection starts empty and nothing is
            // written until an item is added.
            if (pageLabels != null)
            {
                BuildRanges(pageLabels);
            }
        }

        /// <summary>
        /// Recursively build numberTrees tree in to the collection.
        /// </summary>
        /// <param name="node">Number tree node dictionary.</param>
        private void BuildRanges(PdfCosDictionary node)
        {
            PdfCosArray kids = node[Core.PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                    // Kid entries that are not dictionaries are skipped without raising an error.
                    if (kid != null)
                    {
                        BuildRanges(kid);
                    }
                }
            }

            PdfCosArray labelElements = node[Core.PdfNames.Nums] as PdfCosArray;

            if (labelElements != null)
            {
                // Nums holds flat pairs of page number and label dictionary. Stopping at Length -
                // 1 drops an odd trailing element, so a five-element array yields two ranges.
                for (int i = 0; i < labelElements.Length - 1; i += 2)
                {
                    double documentPageNumber = labelElements.SavePackage(i);

                    PdfPageLabelingRange pageLabelingRange = new PdfPageLabelingRange(labelElements[i + 1] as PdfCosDictionary);
                    // The number is truncated to int, so a stored value of 3.9 becomes page 3.
                    pageLabelingRange.DocumentPageNumber = (int)documentPageNumber;

                    // This calls base.InsertItem rather than the override. The override would
                    // write the pair back into Nums, duplicating every entry while the file is
                    // being loaded.
                    base.InsertItem(Count, pageLabelingRange);
                }
            }
        }

        /// <summary>
        /// Retreives and creates page labeling elements array if requested.
        /// </summary>
        /// <param name="create">True to create array if it does not exist.</param>
        /// <returns>Page labeling elements array. It could be null if it does not exist and create flag is false.</returns>
        private PdfCosArray GetLabelsArray(bool create)
        {
            PdfCosArray array = null;

            PdfCosDictionary pageLabels = this.header[Core.PdfNames.PageLabels] as PdfCosDictionary;

            if (pageLabels == null && create)
            {
                pageLabels = new PdfCosDictionaryContainer();
                this.header[Core.PdfNames.PageLabels] = pageLabels;
            }

            if (pageLabels != null && pageLabels[Core.PdfNames.Kids] is PdfCosArray)
            {
                // A tree with child nodes is stored again as a single root Nums array holding the
                // current ranges, so that collection indexes match the stored pairs.
                pageLabels = new PdfCosDictionaryContainer();
                this.header[Core.PdfNames.PageLabels] = pageLabels;
                PdfCosArray nums = new PdfCosArray();
                for (int i = 0; i < Count; i++)
                {
                    nums.Add(new PdfCosNumber(this[i].DocumentPageNumber));
                    nums.Add(this[i].GenerateIcon);
                }

                pageLabels[Core.PdfNames.Nums] = nums;
            }

            if (pageLabels != null)
            {
                array = pageLabels[Core.PdfNames.Nums] as PdfCosArray;

                if (array == null && create)
                {
                    array = new PdfCosArray();
                    pageLabels[Core.PdfNames.Nums] = array;
                }
            }

            return array;
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The PdfPageLabelingRange to insert.</param>
        protected override void InsertItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(991));
            }

            // The stored array is fetched before the base list is updated, so a tree that is
            // flattened here holds only the ranges already in the list. If the null check above
            // fails, neither one has changed.
            PdfCosArray labelsElements = GetLabelsArray(true);
            base.InsertItem(index, newItem);

            // The number goes in first so the dictionary inserted next lands right after it. Index
            // 1, for example, fills Nums positions 2 and 3.
            labelsElements.Insert(2 * index, new PdfCosNumber(newItem.DocumentPageNumber));
            labelsElements.Insert(2 * index + 1, newItem.GenerateIcon);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. It cannot be null value.</param>
        protected override void SetItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(991));
            }

            // Both pair slots are overwritten in place, so the length of Nums stays the same.
            base.SetItem(index, newItem);

            PdfCosArray labelsElements = GetLabelsArray(true);
            labelsElements[2 * index] = new PdfCosNumber(newItem.DocumentPageNumber);
            labelsElements[2 * index + 1] = newItem.GenerateIcon;
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="PdfPageLabelingRangeCollection"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // If no Nums array exists, only the in-memory list shrinks.
            PdfCosArray labelsElements = GetLabelsArray(false);
            base.RemoveItem(index);

            if (labelsElements != null)
            {
                // The same position is removed twice because the first removal shifts the
                // dictionary down into slot 2 * index.
                labelsElements.RemoveAt(2 * index);
                labelsElements.RemoveAt(2 * index);
            }
        }

        /// <summary>
        /// Removes all elements from the <see cref="PdfPageLabelingRangeCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            // The PageLabels dictionary and the now-empty Nums array stay in the header. Only
            // their contents are cleared.
            base.ClearItems();

            PdfCosArray labelsElements = GetLabelsArray(false);

            if (labelsElements != null)
            {
                labelsElements.Clear();
            }
        }
    }
}
