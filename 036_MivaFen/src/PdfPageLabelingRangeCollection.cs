using System;
using System.Collections.ObjectModel;

using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen
{
	/// <summary>
	/// Represents a collection of <see cref="MivaFen.PdfPageLabelingRange"/> objects.
	/// </summary>
	public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
	{
        private Core.Cos.PdfCosDictionary _documentCatalog;

		internal PdfPageLabelingRangeCollection(Core.Cos.PdfCosDictionary documentCatalog)
        {
            _documentCatalog = documentCatalog;
			PdfCosDictionary pageLabelsDictionary = documentCatalog[Core.PdfNames.PageLabels] as PdfCosDictionary;

			if (pageLabelsDictionary != null) {
				LoadRanges(pageLabelsDictionary);
			}
		}

		/// <summary>
		/// Kids are loaded before the node's own Nums, so ranges are appended in tree order. The
		/// bound Length - 1 skips an unpaired trailing element: 5 elements give pairs at 0 and 2.
		/// </summary>
		private void LoadRanges(PdfCosDictionary node)
		{
			PdfCosArray kids = node[Core.PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if (kid != null)
					{
						LoadRanges(kid);
					}
				}
			}

			PdfCosArray nums = node[Core.PdfNames.Nums] as PdfCosArray;

			if (nums != null)
      {
				for (int i = 0; i < nums.Length - 1; i += 2)
				{
					Int32 reference = nums.AddReference(i);
					PdfPageLabelingRange labelingRange = new PdfPageLabelingRange(nums[i + 1] as PdfCosDictionary);
					labelingRange.DocumentPageNumber = reference;
					
          // Base insert so loading does not write the pair back into Nums.
          base.InsertItem(Count, labelingRange);
				}
			}
		}

		/// <summary>
		/// With create false, returns null when PageLabels or Nums is missing; with create true,
		/// adds whichever is missing to the catalog.
		/// </summary>
		private PdfCosArray GetNumsArray(Boolean create)
        {
            PdfCosArray nums = null;
            PdfCosDictionary labels = _documentCatalog[Core.PdfNames.PageLabels] as PdfCosDictionary;
            if(labels == null & create)
            {
                labels = new PdfCosDictionaryContainer();
                _documentCatalog[Core.PdfNames.PageLabels] = labels;
            }
            if (labels != null)
            {
                nums = labels[Core.PdfNames.Nums] as PdfCosArray;
                if (nums == null & create)
                {
                    nums = new PdfCosArray();
                    labels[Core.PdfNames.Nums] = nums;
                }
            }
            return nums;
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        protected override void InsertItem(int index, PdfPageLabelingRange newItem)
        {
            // Checked before the base insert so the collection and Nums are not left out of step.
            if (newItem == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1551));
            }
            base.InsertItem(index, newItem);

            PdfCosArray nums = GetNumsArray(true);
            // The key is DocumentPageNumber as it is at insert time; later changes to that
            // property are not written to Nums.
            nums.Insert(2 * index, new Core.Cos.PdfCosNumber(newItem.DocumentPageNumber));
            nums.Insert(2 * index + 1, newItem.RegisterClient);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value of the element at the specified index.</param>
        protected override void SetItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1551));
            }
            base.SetItem(index, newItem);

            PdfCosArray nums = GetNumsArray(true);
            nums[2 * index] = new Core.Cos.PdfCosNumber(newItem.DocumentPageNumber);
            nums[2 * index + 1] = newItem.RegisterClient;
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // false avoids creating PageLabels just to remove from it; with no Nums there is
            // nothing to remove.
            PdfCosArray nums = GetNumsArray(false);
            if (nums != null)
            {
                // Both removals use 2*index: after the key goes, the value shifts into that slot.
                // E.g. index 1 removes element 2, then the value moved from 3 to 2.
                nums.RemoveAt(2 * index);
                nums.RemoveAt(2 * index);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Nums is emptied but the PageLabels dictionary stays in the catalog.
            PdfCosArray nums = GetNumsArray(false);
            if (nums != null)
            {
                nums.Clear();
            }
        }
    }
}
