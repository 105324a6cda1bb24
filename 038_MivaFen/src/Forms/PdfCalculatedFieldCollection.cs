/*
 * Keeps a list of form fields in step with the form dictionary's CO array, which holds the fields'
 * indirect references in the same order. Each override changes the in-memory list first. It then
 * applies the same index operation to the CO array, creating that array when it is missing. As
 * long as edits go through this collection, list position i corresponds to CO entry i.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF form calculated field collection.
    /// For more information see PDF Reference Manual 1.7. Section 8.6.3.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// Form whose dictionary owns the CO array; every override reads and writes the array
        /// through it.
        /// </summary>
        private PdfForm _form;

        internal PdfCalculatedFieldCollection(PdfForm form)
        {
            this._form = form;
            // A null form is accepted here. When a form is given, it gets an empty CO array if it
            // has none, so later edits have a target.
            if (form != null)
            {
                PdfCosArray calculationOrder = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (calculationOrder == null)
                {
                    calculationOrder = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = calculationOrder;
                }
            }
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        protected override void InsertItem(int index, PdfField newItem)
        {
            // A field already in the list is ignored silently, so inserting the same field twice
            // leaves one list entry and one CO reference.
            if (this.IndexOf(newItem) == -1)
            {
                // Looked up again on each call because ClearItems takes the array out of the
                // dictionary.
                PdfCosArray calculationOrder = _form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (calculationOrder == null)
                {
                    calculationOrder = new PdfCosArray();
                    _form.CosDictionary[PdfNames.CO] = calculationOrder;
                }

                // Inserting into both at the same index keeps the positions aligned; e.g.
                // inserting at 0 into [A, B] gives [new, A, B] in both the list and CO.
                base.InsertItem(index, newItem);
                calculationOrder.Insert(index, newItem.IndirectReference);
            }
        }

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to be replaced.</param>
        /// <param name="newItem">The new item.</param>
        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);
            PdfCosArray calculationOrder = _form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (calculationOrder == null)
            {
                calculationOrder = new PdfCosArray();
                _form.CosDictionary[PdfNames.CO] = calculationOrder;
            }

            // Unlike InsertItem, replacement does not check whether the new field is already in
            // the list.
            calculationOrder[index] = newItem.IndirectReference;
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            PdfCosArray calculationOrder = _form.CosDictionary[PdfNames.CO] as PdfCosArray;
            calculationOrder.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The CO entry is set to null rather than emptied; the next InsertItem creates a fresh
            // array.
            _form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }
    }
}
