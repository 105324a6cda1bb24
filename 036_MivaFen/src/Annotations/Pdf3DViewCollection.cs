using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D view collection.
    /// </summary>
    public class Pdf3DViewCollection : System.Collections.ObjectModel.Collection<Pdf3DView>
    {
        /// <summary>
        /// Contains the underlying array.
        /// </summary>
        private PdfCosArray array;

        /// <summary>
        /// Initializes a new instance of the Pdf3DViewCollection class.
        /// </summary>
        /// <param name="array">Array.</param>
        internal Pdf3DViewCollection(PdfCosArray array)
        {
            // The array is kept by reference. Inserts, sets, removals and clears through this
            // collection change the document's array directly.
            this.array = array;

            for (int i = 0; i < array.Length; i++)
            {
                PdfCosDictionary dictionary = array[i] as PdfCosDictionary;
                if (dictionary != null)
                {
                    Pdf3DView result = new Pdf3DView(dictionary);
                    // The view is added to the inner list directly, since its dictionary is
                    // already in the array.
                    this.Items.Add(result);
                }
            }
        }

        /// <summary>
        /// Provides inserting a view into a collection.
        /// </summary>
        /// <param name="index">Insert position.</param>
        /// <param name="newItem">New item.</param>
        protected override void InsertItem(int index, Pdf3DView newItem)
        {
            // A view whose dictionary is already in the array is ignored without error, so one
            // dictionary is never listed twice.
            if (this.array.IndexOf(newItem.FindTemplate) == -1)
            {
                base.InsertItem(index, newItem);
                // The collection and the array are updated at the same index. Indices stay aligned
                // only while both hold the same views in the same order.
                this.array.Insert(index, newItem.FindTemplate);
            }
        }

        /// <summary>
        /// Provides set a view into a collection.
        /// </summary>
        /// <param name="index">Insert position.</param>
        /// <param name="newItem">New item.</param>
        protected override void SetItem(int index, Pdf3DView newItem)
        {
            base.SetItem(index, newItem);
            // Only the array slot at this index is overwritten. The previous view's dictionary is
            // dropped from the array.
            this.array[index] = newItem.FindTemplate;
        }

        /// <summary>
        /// Provides remove a view from a collection.
        /// </summary>
        /// <param name="index">Remove position.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal, because the index no longer refers to it
            // afterwards. The array entry is then removed by value, not by index.
            Pdf3DView removedItem = this[index];
            base.RemoveItem(index);
            this.array.Remove(removedItem.FindTemplate);
        }

        /// <summary>
        /// Provides clear items.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Clearing the collection also empties the underlying array.
            this.array.Clear();
        }
    }
}
