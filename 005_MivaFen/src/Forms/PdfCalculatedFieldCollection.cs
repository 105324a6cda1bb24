/*
 * Keeps a list of form fields and the form's CO array in step, so that each insert, replace,
 * removal or clear on the collection is mirrored at the same index in that array. The constructor
 * makes sure the CO array exists in the form's dictionary, and insert and replace create it again
 * if it is missing at that moment.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a collection of calculated fields.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// Form whose dictionary holds the CO array; every change to the list writes through it.
        /// </summary>
        PdfForm form;

        internal PdfCalculatedFieldCollection(PdfForm nodeInitialized)
        {
            form = nodeInitialized;
            if (nodeInitialized != null)
            {
                PdfCosArray cosArray = nodeInitialized.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (cosArray == null)
                {
                    cosArray = new PdfCosArray();
                    nodeInitialized.CosDictionary[PdfNames.CO] = cosArray;
                }
            }
        }

        /// <summary>
        /// A field already in the list is ignored, so the list never holds duplicates; the base
        /// insert runs first, so an out-of-range index throws before the CO array is touched.
        /// </summary>
        protected override void InsertItem(int index, PdfField newItem)
        {
            if (this.IndexOf(newItem) == -1)
            {
                PdfCosArray cosArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (cosArray == null)
                {
                    cosArray = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = cosArray;
                }
                base.InsertItem(index, newItem);
                // The array gets the field's OrderForm at the same index the field took in the
                // list.
                cosArray.Insert(index, newItem.OrderForm);
            }
        }

        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);

            PdfCosArray cosArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (cosArray == null)
            {
                cosArray = new PdfCosArray();
                form.CosDictionary[PdfNames.CO] = cosArray;
            }

            cosArray[index] = newItem.OrderForm;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            (form.CosDictionary[PdfNames.CO] as PdfCosArray).RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // Clearing stores null in place of the CO array rather than emptying it; a later
            // insert or set creates a fresh array.
            form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }
    }
}
