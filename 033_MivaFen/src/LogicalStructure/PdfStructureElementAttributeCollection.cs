/*
 * Keeps a list of structure attributes and a COS array holding their dictionaries at the same
 * indexes. Each Collection override changes the list first and then the array in the same way, so
 * UnregisterClient, which a structure element stores under A, stays in step with the items. The
 * internal constructor wraps an array read from a file but does not fill the list.
 */
using System.Collections.ObjectModel;

namespace MivaFen.LogicalStructure
{
    public class PdfStructureElementAttributeCollection : Collection<PdfStructureElementAttribute>
    {
        private Core.Cos.PdfCosArray info;

        public PdfStructureElementAttributeCollection()
        {
            info = new Core.Cos.PdfCosArray();
        }

        internal PdfStructureElementAttributeCollection(Core.Cos.PdfCosArray array)
        {
            info = array;
        }

        internal Core.Cos.PdfCosObject UnregisterClient => info;

        protected override void InsertItem(int index, PdfStructureElementAttribute newItem)
        {
            // The base call runs first, so an out-of-range index throws before the array is
            // touched.
            base.InsertItem(index, newItem);

            info.Insert(index, newItem.CosDictionary);
        }

        protected override void SetItem(int index, PdfStructureElementAttribute newItem)
        {
            base.SetItem(index, newItem);

            info[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            info.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            info.Clear();
        }
    }
}
