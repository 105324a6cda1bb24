using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// This class represents a collection of user properties in tagged PDF document.
    /// </summary>
    public class PdfUserPropertyCollection : Collection<PdfUserProperty>
    {
        /// <summary>
        /// This is the COS array mirrored index for index by the collection.
        /// </summary>
        private PdfCosArray cosArray;
        /// <summary>
        /// Represents a collection of user properties in tagged PDF document.
        /// </summary>
        public PdfUserPropertyCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Wraps an array that already exists and fills the items from its entries.
        /// </summary>
        internal PdfUserPropertyCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;

            for (int i = 0; i < cosArray.Length; i++)
            {
                // Calls the base insert, because the array already holds the entries; an entry that
                // is not a dictionary becomes a null item so indexes stay aligned with the array.
                PdfCosDictionary property = cosArray[i] as PdfCosDictionary;
                base.InsertItem(i, property != null ? new PdfUserProperty(property) : null);
            }
        }

        internal PdfCosObject CosObject => cosArray;

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }

        /// <summary>
        /// Inserts element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The element to insert.</param>
        protected override void InsertItem(int index, PdfUserProperty newItem)
        {
            // The base insert runs first, so a failing insert leaves the array unchanged.
            base.InsertItem(index, newItem);
            // The property's own dictionary is stored, so later edits to the property show up in
            // the array.
            cosArray.Insert(index, newItem.CosDictionary);
        }

        /// <summary>
        /// Sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to set.</param>
        /// <param name="newItem">The new element.</param>
        protected override void SetItem(int index, PdfUserProperty newItem)
        {
            base.SetItem(index, newItem);
            // The new item's dictionary replaces the old one at the same position.
            cosArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Removal at the same index keeps the two lists aligned.
            cosArray.RemoveAt(index);
        }
    }
}
