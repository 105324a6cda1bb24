/*
 * Keeps a list of structure elements in step with a PDF array: each insert, replace, remove and
 * clear on the list is repeated at the same index on cosArray, so list index i and array index i
 * refer to the same element. The internal constructor wraps an array read from a document, builds
 * one element per entry, records each in the shared objectMap and calls AllocateReference on it. A
 * parent object set through ToggleForm is handed on to elements inserted or set afterwards, not to
 * elements already in the list.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    ///  Represents a collection of structure elements.
    /// </summary>
    public class PdfStructureElementCollection : Collection<PdfStructureElement>, IPdfStructureElement
    {
        private PdfCosArray cosArray;
        private PdfCosObject parent;

        /// <summary>
        ///  Initializes new instance of <see cref="PdfStructureElementCollection"/> class.
        /// </summary>
        public PdfStructureElementCollection()
        {
            cosArray = new PdfCosArray();
        }

        internal PdfStructureElementCollection(PdfCosArray array, PdfFixedDocument document, 
            System.Collections.Generic.Dictionary<PdfCosObject, IPdfStructureElementContent> objectMap)
        {
            cosArray = array;

            for (int i = 0; i < array.Length; i++)
            {
                PdfStructureElement element = new PdfStructureElement(array[i] as PdfCosDictionary);
                // The element is put in the map under its array entry before AllocateReference
                // runs, so the map already holds it during that call.
                objectMap[array[i]] = element;
                element.AllocateReference(document, objectMap);
                // The base call adds the element to the list only; the override would also insert
                // its dictionary into cosArray, which already holds it, duplicating the entry.
                base.InsertItem(i, element);
            }
        }

        /// <summary>
        ///  Gets the underlying PDF object.
        /// </summary>
        internal PdfCosObject BatchBuildTemplate
        {
            get
            {
                // Returns the same array as Content.
                return cosArray;
            }
        }

        internal PdfCosObject ToggleForm
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        /// <summary>
        /// Gets the underlying PDF object.
        /// </summary>
        public PdfCosObject Content
        {
            get
            {
                return cosArray;
            }
        }

        protected override void InsertItem(int index, PdfStructureElement newItem)
        {
            base.InsertItem(index, newItem);

            // Elements inserted while no parent is set keep whatever ToggleForm value they already
            // had.
            if (parent != null)
            {
                newItem.ToggleForm = parent;
            }

            // Inserting at the same index as the list keeps both sequences aligned, for example
            // adding to a two-item list puts the dictionary at array index 2.
            cosArray.Insert(index, newItem.CosDictionary);
        }

        protected override void SetItem(int index, PdfStructureElement newItem)
        {
            base.SetItem(index, newItem);

            if (parent != null)
            {
                newItem.ToggleForm = parent;
            }

            cosArray[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Both removals use the same index, so the entries after it shift down together.
            cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
