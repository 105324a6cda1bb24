/*
 * Loads page labeling ranges from the catalog's /PageLabels number tree and keeps that tree in
 * step as the list changes. Loading walks the tree depth-first, each node's /Kids before its own
 * /Nums, and turns every key and dictionary pair into a range. On each change the list is updated
 * first. If the tree still has /Kids, it is collapsed into one root /Nums rebuilt from the whole
 * list. Otherwise the pair at /Nums positions 2*index and 2*index+1 is edited in place.
 */
namespace MivaFen
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents collection of PDF page labeling ranges.
    /// </summary>
    /// <preliminary/>
    public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
    {
        private PdfCosDictionary m_catalogDictionary;

        internal PdfPageLabelingRangeCollection(PdfCosDictionary catalogDictionary)
        {
            m_catalogDictionary = catalogDictionary;

            PdfCosDictionary pageLabelDict = m_catalogDictionary[PdfNames.PageLabels] as PdfCosDictionary;
            if (pageLabelDict != null)
            {
                GetPageLabelDictionary(pageLabelDict);
            }
        }

        private void GetPageLabelDictionary(PdfCosDictionary pageLabelCosDictionary)
        {
            PdfCosArray kidsArray = pageLabelCosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    PdfCosDictionary kidDict = kidsArray[i] as PdfCosDictionary;
                    if (kidDict != null)
                    {
                        GetPageLabelDictionary(kidDict);
                    }
                }
            }
            PdfCosArray numsArray = pageLabelCosDictionary[PdfNames.Nums] as PdfCosArray;
            if (numsArray != null)
            {
                // /Nums alternates a page index and a label dictionary; stopping before Length - 1
                // skips an unpaired tail, e.g. with 5 entries pairs start at 0 and 2 and entry 4
                // is ignored.
                for (int i = 0; i < numsArray.Length - 1; i += 2)
                {
                    int insertIndex = numsArray.GetInteger(i);
                    PdfPageLabelingRange range = new PdfPageLabelingRange(numsArray[i + 1] as PdfCosDictionary);
                    // The page index is held only by the range object, and /Nums receives it when
                    // the range is inserted, replaced or flattened.
                    range.DocumentPageNumber = insertIndex;
                    base.InsertItem(base.Count, range);
                }
            }
        }

        /// <summary>
        /// With create false, null comes back when /PageLabels or its /Nums is missing, so removing
        /// and clearing never add structure to the catalog.
        /// </summary>
        private PdfCosArray GetNumsArray(bool create)
        {
            PdfCosArray numsArray = null;

            PdfCosDictionary pageLabelDict = m_catalogDictionary[PdfNames.PageLabels] as PdfCosDictionary;
            if ((pageLabelDict == null) && (create))
            {
                pageLabelDict = new PdfCosDictionaryContainer();
                m_catalogDictionary[PdfNames.PageLabels] = pageLabelDict;
            }

            if (pageLabelDict != null)
            {
                numsArray = pageLabelDict[PdfNames.Nums] as PdfCosArray;
                if ((numsArray == null) && (create))
                {
                    numsArray = new PdfCosArray();
                    pageLabelDict[PdfNames.Nums] = numsArray;
                }
            }
            return numsArray;
        }

        /// <summary>
        /// If /PageLabels stores ranges under /Kids, moves all ranges into the root /Nums in
        /// collection order and returns true.
        /// </summary>
        private bool FlattenKids()
        {
            PdfCosDictionary pageLabelDict = m_catalogDictionary[PdfNames.PageLabels] as PdfCosDictionary;
            PdfCosArray kidsArray = (pageLabelDict != null) ? pageLabelDict[PdfNames.Kids] as PdfCosArray : null;
            if ((kidsArray == null) || (kidsArray.Length == 0))
            {
                return false;
            }
            pageLabelDict[PdfNames.Kids] = null;
            PdfCosArray numsArray = GetNumsArray(true);
            // Entries already in the root /Nums are in the list too, since loading read them, so
            // the array is emptied and refilled from the list in order.
            numsArray.Clear();
            for (int i = 0; i < Count; i++)
            {
                numsArray.Insert(numsArray.Length, new PdfCosNumber(this[i].DocumentPageNumber));
                numsArray.Insert(numsArray.Length, this[i].CosDictionary);
            }
            return true;
        }

        protected override void InsertItem(int index, PdfPageLabelingRange item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("PageLabelingRange");
            }

            // The list already holds the new item here, so a flatten writes it as well and the
            // in-place edit below is skipped.
            base.InsertItem(index, item);

            if (FlattenKids())
            {
                return;
            }

            PdfCosArray numsArray = GetNumsArray(true);

            // The range at index k owns slots 2k and 2k+1: inserting at 1 puts the number at 2 and
            // the dictionary at 3, shifting later pairs by two.
            numsArray.Insert(2 * index, new PdfCosNumber(item.DocumentPageNumber));
            numsArray.Insert((2 * index) + 1, item.CosDictionary);
        }

        protected override void SetItem(int index, PdfPageLabelingRange item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("PageLabelingRange");
            }

            base.SetItem(index, item);

            if (FlattenKids())
            {
                return;
            }

            PdfCosArray numsArray = GetNumsArray(true);

            numsArray[2 * index] = new PdfCosNumber(item.DocumentPageNumber);
            numsArray[(2 * index) + 1] = item.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            if (FlattenKids())
            {
                return;
            }

            PdfCosArray numsArray = GetNumsArray(false);
            if (numsArray != null)
            {
                // Removing slot 2*index twice drops both halves of the pair, because the
                // dictionary slides down into that slot after the first removal.
                numsArray.RemoveAt(2 * index);
                numsArray.RemoveAt(2 * index);
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            // The list is empty by now, so a flatten leaves an empty root /Nums and no /Kids.
            FlattenKids();

            PdfCosArray numsArray = GetNumsArray(false);
            if (numsArray != null)
            {
                numsArray.Clear();
            }
        }
    }
}
