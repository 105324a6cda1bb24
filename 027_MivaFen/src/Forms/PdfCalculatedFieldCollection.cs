/*
 * Keeps a list of fields in step with the CO array in the form's COS dictionary, so each insert,
 * replace and remove on the collection is repeated at the same index in that array. The
 * constructor adds the array when the form has none, and the insert and replace paths add it again
 * if it has gone missing. Clearing removes the CO entry, and the next insert rebuilds it.
 */
using System.Collections.ObjectModel;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a collection of calculated fields.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// Form whose CosDictionary holds the CO array that this collection mirrors.
        /// </summary>
        PdfForm form;

        internal PdfCalculatedFieldCollection(PdfForm form)
        {
            this.form = form;
            if (form != null)
            {
                PdfCosArray fieldsArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (fieldsArray == null)
                {
                    fieldsArray = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = fieldsArray;
                }
            }
        }

        protected override void InsertItem(int index, PdfField newItem)
        {
            // A field already in the collection is ignored, so adding it twice leaves both the
            // list and the CO array unchanged.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray calculatedFields = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (calculatedFields == null)
                {
                    calculatedFields = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = calculatedFields;

                }
                // The list and the array are both changed at the same index, which keeps their
                // order identical. RemoveItem and SetItem depend on that.
                base.InsertItem(index, newItem);
                calculatedFields.Insert(index, newItem.FindPlugin);
            }
        }

        protected override void SetItem(int index, PdfField newItem)
        {
            // Replaces the entry at the same position in both the list and the CO array. The
            // field's FindPlugin value is what gets stored in the array.
            base.SetItem(index, newItem);
            PdfCosArray calculatedFields = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (calculatedFields == null)
            {
                calculatedFields = new PdfCosArray();
                form.CosDictionary[PdfNames.CO] = calculatedFields;
            }
            calculatedFields[index] = newItem.FindPlugin;
        }

        protected override void RemoveItem(int index)
        {
            // Removes by index from both, which assumes the array still has the same length and
            // order as the list.
            base.RemoveItem(index);
            (form.CosDictionary[PdfNames.CO] as PdfCosArray).RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // The whole CO entry is dropped rather than emptied. InsertItem's null check recreates
            // it on the next add.
            form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }
    }
}
