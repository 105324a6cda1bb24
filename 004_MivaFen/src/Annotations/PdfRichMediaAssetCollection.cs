/*
 * Keeps a list of assets in step with a dictionary whose Names array holds flat pairs: a string
 * name followed by the asset's dictionary. Construction reads those pairs into the list. Each
 * Collection<T> hook override then mirrors its change into the array at twice the list index.
 * OpenNode exposes the dictionary so that owning content can store it.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaAssetCollection : Collection<PdfRichMediaAsset>
    {
        private PdfCosDictionary versionCache;

        // create new
        internal PdfRichMediaAssetCollection()
        {
            // create blank dictionary container in version cache, embedded files and assets will be added to it
            versionCache = new PdfCosDictionaryContainer();
            // Starting with an empty Names array lets the overrides cast the entry and use it
            // without creating it themselves.
            versionCache[PdfNames.Names] = new PdfCosArray();
        }
        // create for existing rich media, item lists enumerated from version cache
        internal PdfRichMediaAssetCollection(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;

            // When the key is missing or holds something other than an array, a new empty array is
            // stored in its place.
            PdfCosArray assetsBlanchePageTable = versionCache[PdfNames.Names] as PdfCosArray;
            if (assetsBlanchePageTable == null)
            {
                assetsBlanchePageTable = new PdfCosArray();
                versionCache[PdfNames.Names] = assetsBlanchePageTable;
            }

            // Length / 2 counts whole pairs. With a length of 5, for example, the loop visits
            // pairs 0 and 1 and ignores the trailing element.
            for (int i = 0, index = 0; i < assetsBlanchePageTable.Length / 2; i++)
            {
                // A pair is skipped when its first element is not a string or its second is not a
                // dictionary. index advances only for accepted pairs, so the list has no gaps.
                PdfCosString assetNameString = assetsBlanchePageTable[2 * i] as PdfCosString;
                if (assetNameString != null)
                {
                    PdfCosDictionary embeddedFileDictionary = assetsBlanchePageTable[2 * i + 1] as PdfCosDictionary;
                    if (embeddedFileDictionary != null)
                    {
                        // The base InsertItem is used below instead of the override, so loading
                        // does not write each pair back into the array it was read from.
                        PdfRichMediaAsset asset = new PdfRichMediaAsset(assetNameString.Value, embeddedFileDictionary);

                        // moved to next index
                        base.InsertItem(index++, asset);
                    }
                }
            }
        }

        // access cached version cache
        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
        }

        protected override void InsertItem(int index, PdfRichMediaAsset newItem)
        {
            PdfCosArray assetsArray = versionCache[PdfNames.Names] as PdfCosArray;
            // The asset's dictionary is searched for in the array. If it is already present, the
            // asset is ignored and is not added to the list either.
            if (assetsArray.IndexOf(newItem.OpenNode.NavigateMenuItem) == -1)
            {
                // For list index 2 the name goes to array slot 4 and the dictionary to slot 5,
                // which keeps the name-then-dictionary layout.
                assetsArray.Insert(2 * index, new PdfCosString(newItem.AssetName));
                assetsArray.Insert(2 * index + 1, newItem.OpenNode.NavigateMenuItem);

                // sync item in collection
                base.InsertItem(index, newItem);
            }
        }

        protected override void SetItem(int index, PdfRichMediaAsset newItem)
        {
            PdfCosArray assetsArray = versionCache[PdfNames.Names] as PdfCosArray;
            // A replacement whose dictionary is already in the array is ignored, leaving both the
            // list and the array as they were.
            if (assetsArray.IndexOf(newItem.OpenNode.NavigateMenuItem) == -1)
            {
                assetsArray[2 * index] = new PdfCosString(newItem.AssetName);
                assetsArray[2 * index + 1] = newItem.OpenNode.NavigateMenuItem;

                // sync item in collection
                base.SetItem(index, newItem);
            }
        }

        protected override void RemoveItem(int index)
        {
            // sync item in collection
            base.RemoveItem(index);

            // The dictionary at 2*index+1 is removed before the name at 2*index, so the first
            // removal does not shift the second target. For index 1, slot 3 is dropped and then
            // slot 2.
            PdfCosArray assetsArray = versionCache[PdfNames.Names] as PdfCosArray;
            assetsArray.RemoveAt(2 * index + 1);
            assetsArray.RemoveAt(2 * index);
        }

        protected override void ClearItems()
        {
            PdfCosArray assetsArray = versionCache[PdfNames.Names] as PdfCosArray;
            // Only the array's contents are emptied. The Names key still holds the array, so later
            // inserts find it.
            assetsArray.Clear();

            // sync item in collection
            base.ClearItems();
        }
    }
}
