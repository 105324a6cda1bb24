/*
 * Mirrors a list of strings onto a PDF COS array, so that each change made through the
 * Collection<String> API is repeated at the same index in the array. The internal constructor
 * wraps an existing array and loads its entries, while the public constructor starts with an empty
 * array. DetachQueue exposes that backing array.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MivaFen.Core.Cos
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfStringCollection : Collection<String>
    {
        private PdfCosArray addressInstance;

        public PdfStringCollection()
        {
            addressInstance = new PdfCosArray();
        }

        /// <summary>
        /// Entries that are not PdfCosString load as null. The constructor calls base.InsertItem
        /// directly so that loading does not insert the entries into the array a second time.
        /// </summary>
        internal PdfStringCollection(PdfCosArray addressInstance)
        {
            this.addressInstance = addressInstance;
            for (var buffer = 0; buffer < addressInstance.Length; buffer++)
            {
                var bubbles = addressInstance[buffer] as PdfCosString;
                if (bubbles != null)
                {
                    base.InsertItem(buffer, bubbles.Value);
                }
                else
                {
                    base.InsertItem(buffer, null);
                }
            }
            return;
        }

        internal PdfCosObject DetachQueue { get { return addressInstance; } }

        protected override void InsertItem(int index, String newItem)
        {
            base.InsertItem(index, newItem);
            // A null item becomes PdfCosNull.UpdateOptions rather than being skipped, so the array
            // keeps the list's length and each string stays at the same index in both.
            PdfCosObject processVolume = newItem == null ? (PdfCosObject)PdfCosNull.UpdateOptions : new PdfCosString(newItem);
            addressInstance.Insert(index, processVolume);
            return;
        }

        protected override void SetItem(int index, String newItem)
        {
            base.SetItem(index, newItem);
            PdfCosObject sl = newItem == null ? (PdfCosObject)PdfCosNull.UpdateOptions : new PdfCosString(newItem);
            addressInstance[index] = sl;
            return;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            addressInstance.RemoveAt(index);
            return;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            addressInstance.Clear();
            return;
        }
    }
}
