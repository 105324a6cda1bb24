/*
 * Keeps a form's list of calculated fields and the CO array in the form's COS dictionary in step,
 * index for index, so that the order of the list is the order in which the fields get calculated.
 * Every insert, replace, remove and clear changes the managed list and the COS array together. The
 * CO array is created on demand whenever it is missing.
 */
namespace MivaFen.Forms
{
    using System.Collections.ObjectModel;
    using Core;
    using Core.Cos;

    /// <summary>
    /// Represents a collection of calculated PdfFields, which value should be updated after
    /// changes to any of the PdfFields. Used to control calculation order of fields.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        #region Private Fields

        /// <summary>
        /// Owning form. Every override reads or writes the CO entry of this form's dictionary.
        /// </summary>
        private PdfForm form;

        #endregion

        #region Internal Constructors

        /// <summary>
        /// When a form is given, makes sure its dictionary holds a CO array from the start, so
        /// later edits have an array to work on.
        /// </summary>
        internal PdfCalculatedFieldCollection(PdfForm form)
        {
            this.form = form;
            if (form != null)
            {
                PdfCosArray catalogCalculatedFields = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (catalogCalculatedFields == null)
                {
                    catalogCalculatedFields = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = catalogCalculatedFields;
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override void InsertItem(int index, PdfField newItem)
        {
            // A field that is already in the list is ignored, so each field appears at most once
            // in the list and in the CO array.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray cosCalculatedFields = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (cosCalculatedFields == null)
                {
                    cosCalculatedFields = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = cosCalculatedFields;
                }

                // The managed list and the COS array take the new item at the same index, which
                // keeps position i in both referring to the same field.
                base.InsertItem(index, newItem);
                cosCalculatedFields.Insert(index, newItem.OpenToolbar);
            }
        }

        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);
            PdfCosArray cosCalculatedFields = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (cosCalculatedFields == null)
            {
                cosCalculatedFields = new PdfCosArray();
                form.CosDictionary[PdfNames.CO] = cosCalculatedFields;
            }

            // The COS entry at the same index is overwritten, so the two lists stay aligned after
            // a replace.
            cosCalculatedFields[index] = newItem.OpenToolbar;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            ((PdfCosArray)form.CosDictionary[PdfNames.CO]).RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // The CO entry is dropped rather than emptied. InsertItem creates a fresh array the
            // next time a field is added.
            form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }

        #endregion
    }
}
