using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represent a collection of structure element attributes.
    /// </summary>
    public class PdfStructureElementAttributeCollection : Collection<PdfStructureElementAttribute>
    {
        /// <summary>
        /// This PDF array mirrors the list item for item after any entries it held when loaded;
        /// each override below changes both at matching indexes.
        /// </summary>
        private PdfCosArray dictionary;

        /// <summary>
        /// The number of array entries that precede the list items.
        /// </summary>
        private int offset;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElementAttributeCollection"/> class.
        /// </summary>
        public PdfStructureElementAttributeCollection()
        {
            dictionary = new PdfCosArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElementAttributeCollection"/> class.
        /// </summary>
        /// <param name="other">A base dictionary object.</param>
        internal PdfStructureElementAttributeCollection(PdfCosArray other)
        {
            // Items already in the given array are not loaded into the list, so a loaded
            // collection starts empty while its array is not; list indexes follow those entries.
            dictionary = other;
            offset = other.Length;
        }

        internal PdfCosObject CosObject
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:PdfStructureElementAttributeCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, PdfStructureElementAttribute newItem)
        {
            base.InsertItem(index, newItem);

            // The index applies to the list and, after the preceding entries, to the array, so both keep the same order.
            dictionary.Insert(offset + index, newItem.CosDictionary);
        }

        /// <summary>
        /// Sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfStructureElementAttribute newItem)
        {
            base.SetItem(index, newItem);

            dictionary[offset + index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            dictionary.RemoveAt(offset + index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:PdfStructureElementAttributeCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Clearing the list also empties the underlying array, so an element using it loses
            // all its attributes.
            dictionary.Clear();
            offset = 0;
        }
    }
}
