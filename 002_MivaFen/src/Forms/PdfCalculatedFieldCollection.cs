/*
 * Keeps a list of form fields in step with the form dictionary's CO array. Each Collection
 * override changes the managed list and the CO array at the same index, so a field's position in
 * the list matches its dictionary's position in CO. The constructor makes sure CO holds an array.
 * ClearItems removes the CO entry, and the next insert creates it again.
 */
namespace MivaFen.Forms
{
    using System.Collections.ObjectModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.NetCore;

    /// <summary>
    /// Represents calculated PDF field collection.
    /// http://www.adobe.com/products/acrobat/pdfs/PDF32000_2008.pdf => Chapter 12.7.4.5 : Calculation Order.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// Every override reads and writes the CO entry through this form's dictionary.
        /// </summary>
        private PdfForm form;

        internal PdfCalculatedFieldCollection(PdfForm form)
        {
            this.form = form;

            if (form != null)
            {
                // A missing CO entry, or one that is not an array, is replaced by an empty array;
                // an existing array is kept as it is.
                if (!(this.form.CosDictionary[PdfNames.CO] is PdfCosArray))
                {
                    this.form.CosDictionary[PdfNames.CO] = new PdfCosArray();
                }
            }
        }

        protected override void InsertItem(int index, PdfField newItem)
        {
            // A field that is already present is ignored, so neither the list nor the CO array
            // gets a second copy.
            if (IndexOf(newItem) == -1)
            {
                // The CO entry can be null after ClearItems, so it is created again here before
                // the insert.
                PdfCosArray array = this.form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    this.form.CosDictionary[PdfNames.CO] = array;
                }

                base.InsertItem(index, newItem);
                // The field dictionary goes in at the same index as the list item, which keeps the
                // CO order equal to the list order.
                array.Insert(index, newItem.FieldDictionary);
            }
        }

        protected override void SetItem(int index, PdfField newItem)
        {
            // Replacing a field has no duplicate check, unlike InsertItem; the CO slot at the same
            // index is overwritten to match.
            base.SetItem(index, newItem);
            PdfCosArray array = this.form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                this.form.CosDictionary[PdfNames.CO] = array;
            }

            array[index] = newItem.FieldDictionary;
        }

        protected override void RemoveItem(int index)
        {
            // The CO entry at the same index is removed, keeping the two sequences aligned.
            base.RemoveItem(index);
            PdfCosArray array = this.form.CosDictionary[PdfNames.CO] as PdfCosArray;
            array.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // Drops the CO entry entirely rather than emptying it; InsertItem and SetItem recreate
            // it on demand.
            this.form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }
    }
}
