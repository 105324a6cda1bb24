using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a collection of <see cref="PdfRichMediaInstance"/> objects.
    /// </summary>
    public class PdfRichMediaInstanceCollection : Collection<PdfRichMediaInstance>
    {
        private PdfRichMediaConfiguration configuration;

        /// <summary>
        /// Wraps the configuration's instances array, creating it when absent; each instance is
        /// given the shared asset collection.
        /// </summary>
        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration configuration, PdfRichMediaAssetCollection assetCollection)
        {
            this.configuration = configuration;
            PdfCosArray instances = configuration.Dictionary[PdfNames.Instances] as PdfCosArray;
            if (instances == null)
            {
                instances = new PdfCosArray();
                configuration.Dictionary[PdfNames.Instances] = instances;
            }

            // The counter keeps wrapper indexes dense when array entries that are not dictionaries
            // are skipped.
            int i = 0;
            for (int j = 0; j < instances.Length; j++)
            {
                PdfCosDictionary item = instances[j] as PdfCosDictionary;
                if (item != null)
                {
                    PdfRichMediaInstance instance = new PdfRichMediaInstance(item, assetCollection);
                    base.InsertItem(i, instance);
                    i++;
                }
            }
        }

        #region overrides

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The <see cref="PdfRichMediaInstance"/> to insert. The value can be null.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void InsertItem(int index, PdfRichMediaInstance newItem)
        {
            // An instance that is already present is ignored without an error.
            if (IndexOf(newItem) == -1)
            {
                var array = configuration.Dictionary[PdfNames.Instances] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    configuration.Dictionary[PdfNames.Instances] = array;
                }
                base.InsertItem(index, newItem);
                // The value is placed at the same index in the array as in the collection.
                array.Insert(index, newItem.AttachEmulator);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        protected override void SetItem(int index, PdfRichMediaInstance newItem)
        {
            var oldItem = Items[index];
            base.SetItem(index, newItem);
            var array = configuration.Dictionary[PdfNames.Instances] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                configuration.Dictionary[PdfNames.Instances] = array;
            }

            // The same index is written in the array and in the collection, which assumes the two
            // stay aligned.
            array[index] = newItem.AttachEmulator;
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
            (configuration.Dictionary[PdfNames.Instances] as PdfCosArray).RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The array entry is nulled; the next insert recreates it.
            configuration.Dictionary[PdfNames.Instances] = null;
            base.ClearItems();
        }
        #endregion
    }
}
