using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a collection of <see cref="PdfRichMediaAsset"/> objects.
    /// </summary>
    public class PdfRichMediaAssetCollection : Collection<PdfRichMediaAsset>
    {
        private PdfCosDictionary dictionary;

        internal PdfRichMediaAssetCollection()
        {
            // A new collection starts with an empty names array, so the overrides can always cast
            // it and use it.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Names] = new PdfCosArray();
        }

        internal PdfRichMediaAssetCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            PdfCosArray names = dictionary[PdfNames.Names] as PdfCosArray;
            if (names == null)
            {
                names = new PdfCosArray();
                dictionary[PdfNames.Names] = names;
            }
            int i = 0;

            // The names array holds pairs of a name string followed by a dictionary. Integer
            // division drops an unpaired trailing entry; for example, a length of 5 reads 2 pairs.
            for (int j = 0; j < names.Length / 2; j++)
            {
                // A pair is skipped when its key is not a string or its value is not a dictionary,
                // and the counter keeps the indexes dense.
                PdfCosString s = names[2 * j] as PdfCosString;
                if (s != null)
                {
                    PdfCosDictionary dict = names[2 * j + 1] as PdfCosDictionary;
                    if (dict != null)
                    {
                        PdfRichMediaAsset asset = new PdfRichMediaAsset(s.Value, dict);
                        base.InsertItem(i++, asset);
                    }
                }
            }
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
        }

        #region overrides

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The <see cref="PdfRichMediaAsset"/> to insert. The value can be null.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void InsertItem(int index, PdfRichMediaAsset newItem)
        {
            var array = dictionary[PdfNames.Names] as PdfCosArray;
            // An asset whose value object is already in the array is not added again.
            if (array.IndexOf(newItem.FileSpecification.GenerateIcon) == -1)
            {
                // Collection index i maps to array slots 2i and 2i+1; for example, index 1 uses
                // slots 2 and 3. This holds only while no skipped pairs remain in the array.
                array.Insert(2 * index, new PdfCosString(newItem.AssetName));
                array.Insert(2 * index + 1, newItem.FileSpecification.GenerateIcon);
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void SetItem(int index, PdfRichMediaAsset newItem)
        {
            var array = dictionary[PdfNames.Names] as PdfCosArray;
            // The replacement is ignored when its value object is already present, and that
            // includes putting the same asset back at its own index.
            if (array.IndexOf(newItem.FileSpecification.GenerateIcon) == -1)
            {
                array[2 * index] = new PdfCosString(newItem.AssetName);
                array[2 * index + 1] = newItem.FileSpecification.GenerateIcon;
                base.SetItem(index, newItem);
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            var array = dictionary[PdfNames.Names] as PdfCosArray;
            // The value is removed first, at the higher slot, so that removing the key at 2i does
            // not shift the value out of place.
            array.RemoveAt(2 * index + 1);
            array.RemoveAt(2 * index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            (dictionary[PdfNames.Names] as PdfCosArray).Clear();
            base.ClearItems();
        }
        #endregion
    }
}
