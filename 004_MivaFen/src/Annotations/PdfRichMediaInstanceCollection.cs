/*
 * Mirrors the instance list of one configuration into the Instances array of that configuration's
 * dictionary. The constructor makes sure the array exists, then wraps each dictionary element as
 * an instance that also receives the shared asset collection. Each Collection<T> hook override
 * runs the base change first and then the matching array change. The array is read afresh through
 * the configuration's NavigateMenuItem every time.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaInstanceCollection : Collection<PdfRichMediaInstance>
    {
        private PdfRichMediaConfiguration versionCache;

        // enumerate from configuration
        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration versionCache, PdfRichMediaAssetCollection rootContainer)
        {
            this.versionCache = versionCache;

            // enumerate instance dictionaries and create objects
            PdfCosArray instancesBlankPageTable = versionCache.NavigateMenuItem[PdfNames.Instances] as PdfCosArray;
            // A missing or non-array entry is replaced by a new empty array, which is stored in
            // the configuration's dictionary.
            if (instancesBlankPageTable == null)
            {
                instancesBlankPageTable = new PdfCosArray();
                versionCache.NavigateMenuItem[PdfNames.Instances] = instancesBlankPageTable;
            }

            // index advances only for dictionary elements, so an array of [dictionary, null,
            // dictionary] gives list positions 0 and 1.
            for (int i = 0, index = 0; i < instancesBlankPageTable.Length; i++)
            {
                PdfCosDictionary instanceDictionary = instancesBlankPageTable[i] as PdfCosDictionary;
                if (instanceDictionary != null)
                {
                    PdfRichMediaInstance instance = new PdfRichMediaInstance(instanceDictionary, rootContainer);

                    // The base method is called so the override does not insert the dictionary
                    // into the array it came from.
                    base.InsertItem(index, instance);
                    index++;
                }
            }
        }

        protected override void InsertItem(int index, PdfRichMediaInstance newItem)
        {
            // An instance already in the list is ignored, leaving both the list and the array
            // unchanged.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray instancesArray = versionCache.NavigateMenuItem[PdfNames.Instances] as PdfCosArray;
                // ClearItems sets the entry to null, so the array is created again here.
                if (instancesArray == null)
                {
                    instancesArray = new PdfCosArray();
                    versionCache.NavigateMenuItem[PdfNames.Instances] = instancesArray;
                }

                // sync collection
                base.InsertItem(index, newItem);

                // sync version cache
                instancesArray.Insert(index, newItem.OrderMenuItem);
            }

            return;
        }

        protected override void SetItem(int index, PdfRichMediaInstance newItem)
        {
            // sync collection
            base.SetItem(index, newItem);

            // sync version cache
            PdfCosArray instancesArray = versionCache.NavigateMenuItem[PdfNames.Instances] as PdfCosArray;
            // The array is recreated here too, because ClearItems leaves the entry null.
            if (instancesArray == null)
            {
                instancesArray = new PdfCosArray();
                versionCache.NavigateMenuItem[PdfNames.Instances] = instancesArray;
            }

            // Writes the instance's dictionary at the same position the list just changed.
            instancesArray[index] = newItem.OrderMenuItem;
        }

        protected override void RemoveItem(int index)
        {
            // sync collection
            base.RemoveItem(index);

            // sync version cache
            PdfCosArray instancesArray = versionCache.NavigateMenuItem[PdfNames.Instances] as PdfCosArray;
            // base.RemoveItem runs first, so an out-of-range index throws before the array is
            // touched.
            instancesArray.RemoveAt(index);
        }

        /// <summary>
        /// The Instances entry is set to null rather than emptied. InsertItem and SetItem create a
        /// new array when they find it missing.
        /// </summary>
        protected override void ClearItems()
        {
            // sync version cache
            versionCache.NavigateMenuItem[PdfNames.Instances] = null;

            // sync collection
            base.ClearItems();
        }
    }
}
