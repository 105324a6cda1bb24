using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a list of OCGs to control visibility of optional content.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentBase>
    {
        private readonly PdfCosArray array;
        private bool enabled;
        private Dictionary<string, PdfOptionalContentBase> map;

        /// <summary>
        /// When false, every change to the collection throws. The string map is used only by this
        /// constructor.
        /// </summary>
        internal PdfOptionalContentGroupCollection(bool fromOcPropertiesD)
        {
            enabled = fromOcPropertiesD;
            map = new Dictionary<string, PdfOptionalContentBase>();
        }

        /// <summary>
        /// The collection mirrors the OCGs array of a membership set, and inserts and removals are
        /// applied to that array as well.
        /// </summary>
        internal PdfOptionalContentGroupCollection(PdfCosArray cosOCGArray)
        {
            enabled = true;
            array = cosOCGArray;
        }

        internal bool ResolveServer
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Gets the element stored under the specified key.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("EditAspect")]
        internal PdfOptionalContentBase this[string index]
        {
            get
            {
                PdfOptionalContentBase result = null;
                var getByIndex = map.TryGetValue(index, out result);
                return result;
            }
        }

        /// <summary>
        /// Adds through the base class, so the enabled and nesting checks are not applied, and
        /// records the item under the key.
        /// </summary>
        internal void DeleteAddin(string index, PdfOptionalContentBase newItem)
        {
            base.Add(newItem);
            map[index] = newItem;
        }

        #region PdfOCGCollection implementation

        /// <summary>
        /// Inserts an item at the specified index.
        /// </summary>
        /// <param name="index">The index of the inserted item.</param>
        /// <param name="item">The item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentBase item)
        {
            if (!enabled)
            {
                throw new InvalidOperationException(Wp.SelectionResolver("PdfOptionalContentGroupCollection_InsertItem_ExceptionMessage"));
            }

            // Array-backed collections store plain groups only, and a nested membership set is
            // rejected.
            if (array != null)
            {
                if (item as PdfOptionalContentSet != null)
                {
                    throw new InvalidOperationException(Wp.SelectionResolver("PdfOptionalContentGroupCollection_InsertItem_ExceptionMessage_NestedOCMD"));
                }

                // A dictionary already in the array is not inserted again, so the array and this
                // list can end up in different orders.
                if (array.IndexOf(item.DisconnectForm) == -1)
                {
                    array.Insert(index, item.DisconnectForm);
                }
            }

            // Duplicates are ignored without an error.
            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// Sets the item at the specified index.
        /// </summary>
        /// <param name="index">The index where to insert the item.</param>
        /// <param name="item">PdfOptionalContentGroup to set.</param>
        protected override void SetItem(int index, PdfOptionalContentBase item)
        {
            if (!enabled)
            {
                throw new InvalidOperationException(Wp.SelectionResolver("PdfOptionalContentGroupCollection_InsertItem_ExceptionMessage"));
            }
            if (array != null)
            {
                if (item as PdfOptionalContentSet != null)
                {
                    throw new InvalidOperationException(Wp.SelectionResolver("PdfOptionalContentGroupCollection_InsertItem_ExceptionMessage_NestedOCMD"));
                }
                // When the dictionary is already present, the array slot is left unchanged.
                if (array.IndexOf(item.DisconnectForm) == -1)
                {
                    array[index] = item.DisconnectForm;
                }
            }
            if (IndexOf(item) == -1)
            {
                base.SetItem(index, item);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            if (!enabled)
            {
                throw new InvalidOperationException(Wp.SelectionResolver("PdfOptionalContentGroupCollection_ClearItem_ExceptionMessage"));
            }
            base.ClearItems();
            if (array != null)
            {
                array.Clear();
            }
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            if (!enabled)
            {
                throw new InvalidOperationException(Wp.SelectionResolver("PdfOptionalContentGroupCollection_ClearItem_ExceptionMessage"));
            }
            // The array is updated first, by index. This assumes both lists keep the same order.
            if (array != null)
            {
                array.RemoveAt(index);
            }
            base.RemoveItem(index);
        }

        #endregion
    }
}
