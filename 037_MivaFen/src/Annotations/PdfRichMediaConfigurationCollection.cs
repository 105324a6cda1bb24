using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a collection of <see cref="PdfRichMediaConfiguration"/> objects.
    /// </summary>
    public class PdfRichMediaConfigurationCollection : Collection<PdfRichMediaConfiguration>
    {
        private PdfRichMediaContent content;

        /// <summary>
        /// Wraps the content's configurations array, creating an empty one when it is absent so
        /// that later edits always have an array to write to.
        /// </summary>
        internal PdfRichMediaConfigurationCollection(PdfRichMediaContent content, PdfRichMediaAssetCollection assetCollection)
        {
            this.content = content;
            PdfCosArray configurations = content.Dictionary[PdfNames.Configurations] as PdfCosArray;
            if (configurations == null)
            {
                configurations = new PdfCosArray();
                content.Dictionary[PdfNames.Configurations] = configurations;
            }

            // The separate counter keeps wrapper indexes dense when non-dictionary entries in the
            // array are skipped; those entries stay in the array.
            int i = 0;
            for (int j = 0; j < configurations.Length; j++)
            {
                PdfCosDictionary item = configurations[j] as PdfCosDictionary;
                if (item != null)
                {
                    PdfRichMediaConfiguration configuration = new PdfRichMediaConfiguration(item, assetCollection);
                    // The base insert is called so that the override does not add the dictionary
                    // to the array a second time.
                    base.InsertItem(i, configuration);
                    i++;
                }
            }
        }

        #region overrides

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The <see cref="PdfRichMediaConfiguration"/> to insert. The value can be null.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void InsertItem(int index, PdfRichMediaConfiguration newItem)
        {
            // An item that is already in the collection is ignored, so duplicates are dropped
            // without an error.
            if (IndexOf(newItem) == -1)
            {
                var array = content.Dictionary[PdfNames.Configurations] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    content.Dictionary[PdfNames.Configurations] = array;
                }
                base.InsertItem(index, newItem);
                // The dictionary is inserted at the same index as in the collection, so the array
                // order follows the collection order.
                array.Insert(index, newItem.Dictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void SetItem(int index, PdfRichMediaConfiguration newItem)
        {
            var oldItem = Items[index];
            base.SetItem(index, newItem);
            var array = content.Dictionary[PdfNames.Configurations] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                content.Dictionary[PdfNames.Configurations] = array;
            }

            // The same index is written in the array and in the collection, which assumes the two
            // stay aligned one to one.
            array[index] = newItem.Dictionary;
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void RemoveItem(int index)
        {
            var oldItem = Items[index];
            base.RemoveItem(index);
            (content.Dictionary[PdfNames.Configurations] as PdfCosArray).RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The array entry is set to null before clearing; later inserts create a new array on
            // demand.
            content.Dictionary[PdfNames.Configurations] = null;
            base.ClearItems();
        }
        #endregion
    }
}
