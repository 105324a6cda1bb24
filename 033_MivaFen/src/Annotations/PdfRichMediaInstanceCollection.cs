using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the collection of the <see cref="PdfRichMediaInstance" /> objects.
    /// </summary>
    public class PdfRichMediaInstanceCollection : Collection<PdfRichMediaInstance>
    {
        /// <summary>
        /// The rich media configuration that holds the instances.
        /// </summary>
        private PdfRichMediaConfiguration _containerDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaInstanceCollection" /> instance.
        /// </summary>
        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration dictionary, PdfRichMediaAssetCollection assetCollection)
        {
            // The configuration, not its dictionary, is held so that each edit reads the
            // /Instances entry afresh from the current configuration dictionary.
            _containerDictionary = dictionary;
            var instancesArray = _containerDictionary.Dictionary[PdfNames.Instances] as PdfCosArray;
            // A missing or non-array /Instances entry is replaced by an empty array, so later
            // edits always find one to update.
            if (instancesArray == null)
            {
                instancesArray = new PdfCosArray();
                _containerDictionary.Dictionary[PdfNames.Instances] = instancesArray;
            }
            // Entries that are not dictionaries are skipped, so a collection index can be lower
            // than the array index of the same entry.
            int instanceIndex = 0;
            for (int i = 0; i < instancesArray.Length; i++)
            {
                var instanceDictionary = instancesArray[i] as PdfCosDictionary;
                if (instanceDictionary != null)
                {
                    var itm = new PdfRichMediaInstance(instanceDictionary, assetCollection);
                    // The base insert is called so that loading does not write the entry back into
                    // the array it came from.
                    base.InsertItem(instanceIndex, itm);
                    instanceIndex++;
                }
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="Collection{T}" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem" /> should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than <see cref="Collection{T}.Count" />.</exception>
        protected override void InsertItem(int index, PdfRichMediaInstance newItem)
        {
            // An instance already in the collection is ignored without an error, so adding it
            // twice leaves a single entry.
            if (IndexOf(newItem) == -1)
            {
                var instancesArray = _containerDictionary.Dictionary[PdfNames.Instances] as PdfCosArray;
                if (instancesArray == null)
                {
                    instancesArray = new PdfCosArray();
                    _containerDictionary.Dictionary[PdfNames.Instances] = instancesArray;
                }

                base.InsertItem(index, newItem);
                // The array is indexed like the collection, which holds only while the array
                // contains no skipped non-dictionary entries.
                instancesArray.Insert(index, newItem.Dictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than or equal to <see cref="Collection{T}.Count" />.</exception>
        protected override void SetItem(int index, PdfRichMediaInstance newItem)
        {
            var item = Items[index];
            base.SetItem(index, newItem);
            var instancesArray = _containerDictionary.Dictionary[PdfNames.Instances] as PdfCosArray;
            if (instancesArray == null)
            {
                instancesArray = new PdfCosArray();
                _containerDictionary.Dictionary[PdfNames.Instances] = instancesArray;
            }

            // The dictionary in the same slot is overwritten, and no duplicate check is made here,
            // unlike in InsertItem.
            instancesArray[index] = newItem.Dictionary;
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
            var instancesArray = _containerDictionary.Dictionary[PdfNames.Instances] as PdfCosArray;
            // Removal assumes /Instances is still an array, because a null entry would throw at
            // this point.
            instancesArray.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        ///  </summary>
        ///<exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.</exception>
        protected override void ClearItems()
        {
            // Clearing drops the whole /Instances entry rather than emptying the array; the next
            // insert creates a new one.
            _containerDictionary.Dictionary[PdfNames.Instances] = null;
            base.ClearItems();
        }
    }
}
