/*
 * Keeps a list of user properties in step with a PDF array, repeating each insert, replace, remove
 * and clear on the list at the same index on the array with the property's DetachQueue dictionary.
 * The internal constructor wraps an existing array without adding list items, so the list starts
 * empty while the array may already hold entries.
 */
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;

namespace MivaFen.LogicalStructure
{
    public class PdfUserPropertyCollection : Collection<PdfUserProperty>
    {
        private PdfCosArray cosArray;

        /// <summary>
        ///  Initializes new instance of <see cref="PdfUserPropertyCollection"/> class.
        /// </summary>
        public PdfUserPropertyCollection()
        {
            cosArray = new PdfCosArray();
        }

        internal PdfUserPropertyCollection(PdfCosArray array)
        {
            this.cosArray = array;
        }

        /// <summary>
        ///  Gets the underlying PDF object.
        /// </summary>
        internal PdfCosObject DetachQueue
        {
            get
            {
                return cosArray;
            }
        }

        protected override void InsertItem(int index, PdfUserProperty newItem)
        {
            base.InsertItem(index, newItem);
            // With a wrapped array the list count can be lower than the array length; Add on an
            // empty list inserts at index 0, placing the new dictionary before the array's
            // existing entries.
            cosArray.Insert(index, newItem.DetachQueue);
        }

        protected override void SetItem(int index, PdfUserProperty newItem)
        {
            base.SetItem(index, newItem);
            cosArray[index] = newItem.DetachQueue;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The array entry is removed by the list index, the same index used on the list.
            cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
