using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the collection of the <see cref="PdfRichMediaConfiguration" />.
    /// </summary>
    public class PdfRichMediaConfigurationCollection : Collection<PdfRichMediaConfiguration>
    {
        /// <summary>
        /// The rich media content that holds the configurations.
        /// </summary>
        private PdfRichMediaContent _containerDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaConfigurationCollection"/> instance.
        /// </summary>
        internal PdfRichMediaConfigurationCollection(PdfRichMediaContent dictionary, PdfRichMediaAssetCollection assetCollection)
        {
            // The content object is held rather than its dictionary, so the /Configurations entry
            // is looked up on each call.
            _containerDictionary = dictionary;
            // A missing or non-array /Configurations entry is replaced by an empty array that is
            // written back to the content dictionary.
            var configurationsArray = _containerDictionary.Dictionary[PdfNames.Configurations] as PdfCosArray;
            if (configurationsArray == null)
            {
                configurationsArray = new PdfCosArray();
                _containerDictionary.Dictionary[PdfNames.Configurations] = configurationsArray;
            }
            int configIndex = 0;
            // Non-dictionary entries are skipped, so collection indexes can lag behind the array
            // indexes.
            for (int i = 0; i < configurationsArray.Length; i++)
            {
                var configurationDictionary = configurationsArray[i] as PdfCosDictionary;
                if (configurationDictionary != null)
                {
                    var itm = new PdfRichMediaConfiguration(configurationDictionary, assetCollection);
                    // The base insert is used so that loaded items are not appended to the array a
                    // second time.
                    base.InsertItem(configIndex, itm);
                    configIndex++;
                }
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="Collection{T}" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem" /> should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than <see cref="Collection{T}.Count" />.</exception>
        protected override void InsertItem(int index, PdfRichMediaConfiguration newItem)
        {
            // Inserting a configuration that is already present does nothing, and no exception is
            // thrown.
            if (IndexOf(newItem) == -1)
            {
                var configurationsArray = _containerDictionary.Dictionary[PdfNames.Configurations] as PdfCosArray;
                if (configurationsArray == null)
                {
                    configurationsArray = new PdfCosArray();
                    _containerDictionary.Dictionary[PdfNames.Configurations] = configurationsArray;
                }

                base.InsertItem(index, newItem);
                // The collection and the array are inserted at the same index, which keeps them
                // aligned only when no entries were skipped.
                configurationsArray.Insert(index, newItem.Dictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than or equal to <see cref="Collection{T}.Count" />.</exception>
        protected override void SetItem(int index, PdfRichMediaConfiguration newItem)
        {
            var item = Items[index];
            base.SetItem(index, newItem);
            var configurationsArray = _containerDictionary.Dictionary[PdfNames.Configurations] as PdfCosArray;
            if (configurationsArray == null)
            {
                configurationsArray = new PdfCosArray();
                _containerDictionary.Dictionary[PdfNames.Configurations] = configurationsArray;
            }

            // The existing slot is overwritten, and a duplicate is not rejected here.
            configurationsArray[index] = newItem.Dictionary;
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="Collection{T}" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than or equal to <see cref="Collection{T}.Count" />.</exception>
        protected override void RemoveItem(int index)
        {
            var item = Items[index];
            base.RemoveItem(index);
            var configurationsArray = _containerDictionary.Dictionary[PdfNames.Configurations] as PdfCosArray;
            // This assumes the array still exists, since Clear sets /Configurations to null and a
            // later remove would throw.
            configurationsArray.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        ///  </summary>
        ///<exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.</exception>
        protected override void ClearItems()
        {
            // Clearing deletes the /Configurations entry itself; the next insert recreates it as
            // an empty array.
            _containerDictionary.Dictionary[PdfNames.Configurations] = null;
            base.ClearItems();
        }
    }
}
