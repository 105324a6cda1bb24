/*
 * Keeps a list of structure elements and a COS array of their dictionaries in the same order. The
 * array is exposed as both ShowPlugin and Content, and a structure element stores it under Ref.
 * The internal constructor loads every array entry as an element, using the shared cache and
 * UncheckAssembly. Inserting or replacing an item also gives it the ReduceComponent value as its
 * raw P entry, when that value has been set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.LogicalStructure
{
    public class PdfStructureElementCollection : Collection<PdfStructureElement>, IPdfStructureElement
    {
        private Core.Cos.PdfCosArray pdfCos;
        private Core.Cos.PdfCosObject parentReference;

        public PdfStructureElementCollection()
        {
            pdfCos = new Core.Cos.PdfCosArray();
        }

        internal PdfStructureElementCollection(Core.Cos.PdfCosArray array, PdfFixedDocument document, Dictionary<Core.Cos.PdfCosObject, IPdfStructureElementContent> cache)
        {
            pdfCos = array;

            for (int i = 0; i < array.Length; i++)
            {
                var element = new PdfStructureElement(array[i] as Core.Cos.PdfCosDictionary);

                // The element is cached before UncheckAssembly runs, so a reference back to it
                // during loading reuses this instance.
                cache[array[i]] = element;

                element.UncheckAssembly(document, cache);

                // base.InsertItem is called instead of the override because the array already
                // holds this entry, and the override would insert it a second time.
                base.InsertItem(i, element);
            }
        }

        internal Core.Cos.PdfCosObject ShowPlugin => pdfCos;

        /// <summary>
        /// This object is given to each element inserted or set while it is non-null. Items added
        /// before it was set keep their old P.
        /// </summary>
        internal Core.Cos.PdfCosObject ReduceComponent
        {
            get => parentReference;
            set => parentReference = value;
        }

        public Core.Cos.PdfCosObject Content => pdfCos;

        protected override void InsertItem(int index, PdfStructureElement newItem)
        {
            base.InsertItem(index, newItem);

            if (parentReference != null)
            {
                // Setting ReduceComponent on the element clears its Parent wrapper and leaves only
                // the raw P object.
                newItem.ReduceComponent = parentReference;
            }

            pdfCos.Insert(index, newItem.CosDictionary);
        }

        protected override void SetItem(int index, PdfStructureElement newItem)
        {
            base.SetItem(index, newItem);

            if (parentReference != null)
            {
                newItem.ReduceComponent = parentReference;
            }

            pdfCos[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            pdfCos.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            pdfCos.Clear();
        }
    }
}
