using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents the collection of logical structure elements.
    /// </summary>
    public class PdfStructureElementCollection : Collection<PdfStructureElement>, IPdfStructureElement
    {
        private PdfCosArray dictionary;
        /// <summary>
        /// When set, this object becomes the P value of every element inserted or set later.
        /// </summary>
        private PdfCosObject parentDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElementCollection"/> class.
        /// </summary>
        public PdfStructureElementCollection()
        {
            dictionary = new PdfCosArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElementCollection"/> class.
        /// </summary>
        /// <param name="other">A base dictionary object.</param>
        /// <param name="document">A PDF document.</param>
        internal PdfStructureElementCollection(PdfCosArray other, PdfFixedDocument document)
        {
            dictionary = other;

            for (int i = 0; i < other.Length; i++)
            {
                // Each array entry is taken as a dictionary; a non-dictionary entry is removed from
                // the array, so the list and the array keep the same indexes.
                PdfCosDictionary element = other[i] as PdfCosDictionary;
                if (element == null)
                {
                    other.RemoveAt(i--);
                    continue;
                }

                PdfStructureElement item = new PdfStructureElement(element, document);
                // Calls the base insert directly, because the array already holds these entries
                // and the override would insert them a second time.
                base.InsertItem(i, item);
            }
        }

        internal PdfCosObject CosObject
        {
            get
            {
                return dictionary;
            }
        }

        internal PdfCosObject RawParent
        {
            get
            {
                return parentDictionary;
            }

            set
            {
                parentDictionary = value;
            }
        }

        /// <summary>
        /// Gets a PDF cos object that represents
        /// the structure element collection content.
        /// </summary>
        public PdfCosObject Content
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:PdfStructureElementCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, PdfStructureElement newItem)
        {
            base.InsertItem(index, newItem);

            if (parentDictionary != null)
            {
                // Parent is written through RawParent, which clears each element's typed Parent
                // and keeps only the P object.
                newItem.RawParent = parentDictionary;
            }

            // The element's dictionary goes into the array at the same index, keeping the list and
            // the array in step.
            dictionary.Insert(index, newItem.CosDictionary);
        }

        /// <summary>
        /// Sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfStructureElement newItem)
        {
            base.SetItem(index, newItem);

            if (parentDictionary != null)
            {
                newItem.RawParent = parentDictionary;
            }

            dictionary[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // Removal updates only the list and the array; the removed element keeps its P value.
            dictionary.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:PdfStructureElementCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            dictionary.Clear();
        }
    }
}
