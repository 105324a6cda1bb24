/*
 * Mirrors the configuration list of a rich media content object into the Configurations array of
 * that content's dictionary. The constructor creates the array if it is missing, and wraps each
 * dictionary element as a configuration sharing the single asset collection passed in;
 * non-dictionary elements are skipped. Each Collection<T> override calls the base method and then
 * applies the same change to the array. The array is fetched through the content's OrderMenuItem
 * each time, so the overrides follow whatever dictionary the content currently holds.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaConfigurationCollection : Collection<PdfRichMediaConfiguration>
    {
        private PdfRichMediaContent versionCache;

        // enumerate from RichMediaContent
        internal PdfRichMediaConfigurationCollection(PdfRichMediaContent versionCache, PdfRichMediaAssetCollection rootContainer)
        {
            this.versionCache = versionCache;

            // enumerate configuration dictionaries and create objects
            PdfCosArray configurationsBlankPageTable = versionCache.OrderMenuItem[PdfNames.Configurations] as PdfCosArray;
            // A missing or non-array entry is replaced by a new empty array, which is stored in
            // the content dictionary.
            if (configurationsBlankPageTable == null)
            {
                configurationsBlankPageTable = new PdfCosArray();
                versionCache.OrderMenuItem[PdfNames.Configurations] = configurationsBlankPageTable;
            }

            // index counts only dictionaries, so an array of [dictionary, number, dictionary]
            // yields list positions 0 and 1.
            for (int i = 0, index = 0; i < configurationsBlankPageTable.Length; i++)
            {
                PdfCosDictionary configurationDictionary = configurationsBlankPageTable[i] as PdfCosDictionary;
                if (configurationDictionary != null)
                {
                    PdfRichMediaConfiguration configuration = new PdfRichMediaConfiguration(configurationDictionary, rootContainer);

                    // The base method is called directly so loading does not run the override,
                    // which would add the same dictionary to the array again.
                    base.InsertItem(index, configuration);
                    index++;
                }
            }
        }

        protected override void InsertItem(int index, PdfRichMediaConfiguration newItem)
        {
            // A configuration already in the list is ignored. The check uses
            // Collection<T>.IndexOf, so equality follows the configuration type's Equals.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray configurationsArray = versionCache.OrderMenuItem[PdfNames.Configurations] as PdfCosArray;
                // ClearItems sets the entry to null, so the array is recreated here on the next
                // insert.
                if (configurationsArray == null)
                {
                    configurationsArray = new PdfCosArray();
                    versionCache.OrderMenuItem[PdfNames.Configurations] = configurationsArray;
                }

                // sync collection
                base.InsertItem(index, newItem);

                // sync version cache
                configurationsArray.Add(newItem.NavigateMenuItem);
                // The item is first appended. Then each slot from the end down to index+1 takes
                // its left neighbour's value, and the new item is written at index. Example: [A,B]
                // inserting C at 1 becomes [A,B,C], then [A,B,B], then [A,C,B].
                for (int i = configurationsArray.Length - 1; i > index; i--)
                    configurationsArray[i] = configurationsArray[i - 1];
                configurationsArray[index] = newItem.NavigateMenuItem;
            }

            return;
        }

        protected override void SetItem(int index, PdfRichMediaConfiguration newItem)
        {
            // sync collection
            base.SetItem(index, newItem);

            // sync version cache
            PdfCosArray configurationsArray = versionCache.OrderMenuItem[PdfNames.Configurations] as PdfCosArray;
            if (configurationsArray == null)
            {
                configurationsArray = new PdfCosArray();
                versionCache.OrderMenuItem[PdfNames.Configurations] = configurationsArray;
            }

            // Writes the new dictionary at the same position the list just changed.
            configurationsArray[index] = newItem.NavigateMenuItem;
        }

        protected override void RemoveItem(int index)
        {
            // sync collection
            base.RemoveItem(index);

            // sync version cache
            PdfCosArray configurationsArray = versionCache.OrderMenuItem[PdfNames.Configurations] as PdfCosArray;
            // base.RemoveItem runs first, so an out-of-range index throws before the array is
            // touched.
            configurationsArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // sync version cache
            versionCache.OrderMenuItem[PdfNames.Configurations] = null;

            // sync collection
            base.ClearItems();
        }
    }
}
