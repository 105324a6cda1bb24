/*
 * Keeps a list of structure-element content items index-aligned with a PDF array, storing each
 * item's CosContent at the same array position. The reading constructor converts each array entry
 * through PdfStructureElement.EnableMemory and deletes from that same array every entry for which
 * it returns null, so the document's array is changed while it is read. Items that are
 * PdfStructureElement get Parent set to the owning element whenever they are inserted or set, and
 * a nested content collection is refused.
 */
using MivaFen.Core.Cos;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace MivaFen.LogicalStructure
{
    public class PdfStructureElementContentCollection : Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
    {
        private PdfCosArray cosArray;
        private PdfStructureElement parentElement;

        /// <summary>
        ///  Initializes new instance of <see cref="PdfStructureElementContentCollection"/> class.
        /// </summary>
        public PdfStructureElementContentCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Entries for which EnableMemory returns null are removed from the array, so the indices
        /// of the list and the array match.
        /// </summary>
        internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray array, 
            PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> objectMap)
        {
            parentElement = parent;
            cosArray = array;

            for (int i = 0; i < array.Length; i++)
            {
                // The parent, document and shared objectMap are passed along with the entry.
                IPdfStructureElementContent content = PdfStructureElement.EnableMemory(parent, array[i], document, objectMap);
                if (content != null)
                {
                    // Base call so the entry is not inserted into the array it was read from.
                    base.InsertItem(i, content);
                }
                else
                {
                    // After the removal later entries shift down one place; the decrement and the
                    // loop's increment revisit the same index. With three entries where entry 1
                    // gives null, i goes back to 0 then to 1, which now holds the former entry 2,
                    // and the list index still matches the array index.
                    array.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Changing the parent here affects only items inserted or set later; items already in the
        /// list keep their Parent.
        /// </summary>
        internal PdfStructureElement NavigateConnection
        {
            get
            {
                return parentElement;
            }
            set
            {
                parentElement = value;
            }
        }

        /// <summary>
        ///  Gets the underlying PDF object.
        /// </summary>
        public PdfCosObject CosContent
        {
            get
            {
                return cosArray;
            }
        }

        protected override void InsertItem(int index, IPdfStructureElementContent newItem)
        {
            // The check runs before the list or array changes, so a refused insert leaves both
            // untouched.
            if (newItem is PdfStructureElementContentCollection)
            {
                throw new ArgumentOutOfRangeException("New item must be StructureElement or DrawingMarkDictionary or MarkedReferenceDictionary or ObjectReferenceDictionary.");
            }

            base.InsertItem(index, newItem);
            cosArray.Insert(index, newItem.CosContent);

            // For a collection made with the public constructor parentElement is null, so an
            // inserted element's Parent is set to null.
            if (newItem is PdfStructureElement)
            {
                ((PdfStructureElement)newItem).Parent = parentElement;
            }
        }

        protected override void SetItem(int index, IPdfStructureElementContent newItem)
        {
            base.SetItem(index, newItem);
            // The replaced item is dropped from both sequences, but its Parent value is left as it
            // was.
            cosArray[index] = newItem.CosContent;

            if (newItem is PdfStructureElement)
            {
                ((PdfStructureElement)newItem).Parent = parentElement;
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Same index on both sides keeps them aligned after the shift.
            cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
