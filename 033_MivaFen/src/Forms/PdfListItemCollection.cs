using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PdfListItem collection used in ListBox and ComboBox fields
    /// </summary>
    public class PdfListItemCollection : Collection<PdfListItem>
    {
        private PdfListField field;
        private Boolean loadInProgress;

        /// <summary>
        /// The field must already hold an /Opt array before items are edited, or the mirror writes
        /// below fail.
        /// </summary>
        internal PdfListItemCollection(PdfListField field)
        {
            this.field = field;
        }

        /// <summary>
        /// Gets/Sets a value indicating whether items are being loaded from the field dictionary
        /// </summary>
        internal Boolean EnableClient
        {
            get
            {
                return loadInProgress;
            }
            set
            {
                loadInProgress = value;
            }
        }

        // insert in array
        /// <summary>
        /// Inserts an element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted</param>
        /// <param name="newItem">The object to insert. The value can be null.</param>
        protected override void InsertItem(int index, PdfListItem newItem)
        {
            if (!loadInProgress)
            {
                // Each /Opt entry is a pair of value first and name second, kept in the same
                // position as the collection.
                PdfCosArray options = field.SortImage[PdfNames.Opt] as PdfCosArray;
                PdfCosArray itemArray = new PdfCosArray();
                itemArray.Add(new PdfCosString(newItem.Value));
                itemArray.Add(new PdfCosString(newItem.Name));
                options.Insert(index, itemArray);
            }
            base.InsertItem(index, newItem);
        }

        // set in array
        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>
        protected override void SetItem(int index, PdfListItem newItem)
        {
            // Replaces the pair at the same index, keeping /Opt aligned with the collection.
            if (!loadInProgress)
            {
                PdfCosArray options = field.SortImage[PdfNames.Opt] as PdfCosArray;
                PdfCosArray itemArray = new PdfCosArray();
                itemArray.Add(new PdfCosString(newItem.Value));
                itemArray.Add(new PdfCosString(newItem.Name));
                options[index] = itemArray;
            }
            base.SetItem(index, newItem);
        }

        // remove from array
        /// <summary>
        /// Removes the Item at the specified index of the Collection
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Removes the same position from /Opt, so the indexes stay aligned.
            if (!loadInProgress)
            {
                (field.SortImage[PdfNames.Opt] as PdfCosArray).RemoveAt(index);
            }
            base.RemoveItem(index);
        }

        // clear all
        /// <summary>
        /// Removes all elements from the Collection.
        /// </summary>
        protected override void ClearItems()
        {
            (field.SortImage[PdfNames.Opt] as PdfCosArray).Clear();
            // /Opt is emptied even during loading, unlike the other edit methods.
            base.ClearItems();
        }

        /// <summary>
        /// Index of the first item with exactly this value, or -1 when there is none.
        /// </summary>
        internal Int32 ToggleView(String value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Value == value)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
