using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the collection of the named assets in the rich media.
    /// </summary>
    public class PdfRichMediaAssetCollection : Collection<PdfRichMediaAsset>
    {
        /// <summary>
        /// The dictionary of the rich media content which contains the assets.
        /// </summary>
        private PdfCosDictionary _dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAssetCollection" /> instance.
        /// </summary>
        internal PdfRichMediaAssetCollection()
        {
            // The standalone collection owns a fresh dictionary with an empty /Names array; it is
            // attached to content through its Dictionary property.
            _dictionary = new PdfCosDictionaryContainer();
            _dictionary[PdfNames.Names] = new PdfCosArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAssetCollection"/> instance.
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary" /> object.</param>
        internal PdfRichMediaAssetCollection(PdfCosDictionary dictionary)
        {
            _dictionary = dictionary;
            // /Names is a flat array of pairs, name then asset dictionary, so asset k sits at 2k
            // and 2k+1.
            var namesArray = _dictionary[PdfNames.Names] as PdfCosArray;
            if (namesArray == null)
            {
                namesArray = new PdfCosArray();
                _dictionary[PdfNames.Names] = namesArray;
            }
            int assetIndex = 0;
            // An odd final element is ignored, because integer division drops it; for example, a
            // length of 5 gives two pairs.
            for (int i = 0; i < namesArray.Length / 2; i++)
            {
                var assetName = namesArray[2 * i] as PdfCosString;
                // Pairs whose key is not a string or whose value is not a dictionary are skipped,
                // so collection indexes can fall behind the pair indexes.
                if (assetName != null)
                {
                    var assetDictionary = namesArray[2 * i + 1] as PdfCosDictionary;
                    if (assetDictionary != null)
                    {
                        var itm = new PdfRichMediaAsset(assetName.Value, assetDictionary);
                        base.InsertItem(assetIndex++, itm);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="PdfCosDictionary"/> of the object which wrapped.
        /// </summary>
        internal PdfCosDictionary Dictionary => _dictionary;

        /// <summary>
        /// Inserts an element into the <see cref="Collection{T}" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem" /> should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than <see cref="Collection{T}.Count" />.</exception>
        protected override void InsertItem(int index, PdfRichMediaAsset newItem)
        {
            var namesArray = _dictionary[PdfNames.Names] as PdfCosArray;
            // Duplicates are detected by the asset dictionary's identity inside /Names, and a
            // repeated asset is ignored silently.
            if (namesArray.IndexOf(newItem.Dictionary.Dictionary) == -1)
            {
                // The name is written before its dictionary so that the pair stays in
                // name-then-value order; index 2 becomes slots 4 and 5.
                namesArray.Insert(2 * index, new PdfCosString(newItem.AssetName));
                namesArray.Insert((2 * index) + 1, newItem.Dictionary.Dictionary);
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than or equal to <see cref="Collection{T}.Count" />.</exception>
        protected override void SetItem(int index, PdfRichMediaAsset newItem)
        {
            var namesArray = _dictionary[PdfNames.Names] as PdfCosArray;
            // If the new asset's dictionary is already present anywhere, including at this index,
            // nothing is replaced.
            if (namesArray.IndexOf(newItem.Dictionary.Dictionary) == -1)
            {
                namesArray[2 * index] = new PdfCosString(newItem.AssetName);
                namesArray[(2 * index) + 1] = newItem.Dictionary.Dictionary;
                base.SetItem(index, newItem);
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="Collection{T}" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than or equal to <see cref="Collection{T}.Count" />.</exception>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            var namesArray = _dictionary[PdfNames.Names] as PdfCosArray;
            // The value is removed first, because removing 2k first would shift the value down to
            // 2k and leave the wrong element behind.
            namesArray.RemoveAt((2 * index) + 1);
            namesArray.RemoveAt(2 * index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        ///  </summary>
        ///<exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.</exception>
        protected override void ClearItems()
        {
            var namesArray = _dictionary[PdfNames.Names] as PdfCosArray;
            // The existing array is emptied in place, unlike the other collections, so /Names
            // stays present.
            namesArray.Clear();
            base.ClearItems();
        }
    }
}
