using System;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents number format collection.
    /// </summary>
    public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
    {
        /// <summary>
        /// The backing array is the document's own array, so every add, remove and clear below is
        /// applied to it as well.
        /// </summary>
        private PdfCosArray numberFormatsArray;

        /// <summary>
        /// Initializes new instance of PdfNumberFormatCollection class.
        /// </summary>
        public PdfNumberFormatCollection()
        {
            this.numberFormatsArray = new PdfCosArray();
        }

        /// <summary>
        /// Initializes new instance of PdfNumberFormatCollection class.
        /// </summary>
        /// <param name="numberFormatsArray">Specifies number format values.</param>
        internal PdfNumberFormatCollection(PdfCosArray numberFormatsArray)
        {
            this.numberFormatsArray = numberFormatsArray;

            // Entries that are not dictionaries are skipped, so after any skipped entry the
            // collection index no longer matches the array index.
            for (int i = 0; i < numberFormatsArray.Length; i++)
            {
                var numberFormat = numberFormatsArray[i] as PdfCosDictionary;
                if (numberFormat != null)
                {
                    var item = new PdfNumberFormat(numberFormat);
                    // Calls the base directly so that loading does not insert the dictionary into
                    // the array it was read from.
                    base.InsertItem(Count, item);
                }
            }
        }

        /// <summary>
        /// Gets number format values.
        /// </summary>
        internal PdfCosArray NumberFormatsArray
        {
            get
            {
                return numberFormatsArray;
            }
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the item should be inserted.</param>
        /// <param name="numberFormat">The item to insert.</param>
        protected override void InsertItem(int index, PdfNumberFormat numberFormat)
        {
            base.InsertItem(index, numberFormat);
            // The dictionary is inserted only when absent; an item whose dictionary is already in
            // the array adds nothing to the array, and the insert index in the array can drift
            // from the collection index.
            if(numberFormatsArray.IndexOf(numberFormat.ConnectActivity) == -1)
                numberFormatsArray.Insert(index, numberFormat.ConnectActivity);
        }

        /// <summary>
        /// Replaces the item at the specified index with the specified item.
        /// </summary>
        /// <param name="index">The zero-based index of the element to be stored.</param>
        /// <param name="viewport">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfNumberFormat viewport)
        {
            // The old dictionary in the underlying array is replaced by the new one at the same position.
            PdfNumberFormat oldNumberFormat = this[index];
            base.SetItem(index, viewport);
            int arrayIndex = numberFormatsArray.IndexOf(oldNumberFormat.ConnectActivity);
            if (arrayIndex != -1)
            {
                numberFormatsArray[arrayIndex] = viewport.ConnectActivity;
            }
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to be removed.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because its dictionary is needed afterwards to
            // remove it from the array.
            PdfNumberFormat numberFormat = this[index];
            base.RemoveItem(index);
            // Removal is by dictionary, not by index, so it works even when the two indexes
            // differ.
            numberFormatsArray.Remove(numberFormat.ConnectActivity);
        }

        /// <summary>
        /// Clears the contents of the System.Collections.ObjectModel.Collection<T> collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            numberFormatsArray.Clear();
        }
    }
}
