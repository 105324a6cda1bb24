/*
 * Keeps a list of form fields in step with a COS array stored under the CO key of the form's
 * dictionary, so each insert, replace, removal or clear on the list is repeated on that array at
 * the same index. List and array positions must therefore stay aligned, and each mutating override
 * updates both.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    /// <summary>
    /// Collection of fields on the form which must be calculated when other form fields are changed.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        private PdfForm form;

        /// <summary>
        /// When a form is given, an empty CO array is created if the dictionary has none; existing
        /// array entries are not copied into this list.
        /// </summary>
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
            // Duplicates are ignored silently: adding a field already in the list changes neither
            // the list nor the array.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray fieldsArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (fieldsArray == null)
                {
                    fieldsArray = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = fieldsArray;
                }
                base.InsertItem(index, newItem);
                // The array receives the field's SearchView at the same index, so Insert(1, f) on
                // a two-item list puts f second in both.
                fieldsArray.Insert(index, newItem.SearchView);
            }
        }

        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);
            PdfCosArray fieldsArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (fieldsArray == null)
            {
                fieldsArray = new PdfCosArray();
                form.CosDictionary[PdfNames.CO] = fieldsArray;
            }
            fieldsArray[index] = newItem.SearchView;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            PdfCosArray fieldsArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            fieldsArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // Clearing removes the array by setting the CO entry to null; a later insert recreates
            // it.
            form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }
    }
}
