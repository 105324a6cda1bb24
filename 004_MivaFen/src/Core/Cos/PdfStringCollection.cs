using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents the collection of strings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfStringCollection : Collection<string>
    {
        #region Private members

        /// <summary>
        /// Holds one entry per item, at the same index as in the list.
        /// </summary>
        PdfCosArray versionCache;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Core.Cos.PdfStringCollection"/> class.
        /// </summary>
        public PdfStringCollection()
        {
            versionCache = new PdfCosArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Core.Cos.PdfStringCollection"/> class.
        /// </summary>
        internal PdfStringCollection(PdfCosArray array)
        {
            if (array == null)
                throw new ArgumentNullException("array");

            // The array is kept by reference, and every later change to the list is written into
            // it.
            this.versionCache = array;

            for (int i = 0; i < array.Length; i++)
            {
                PdfCosString cosString = array[i] as PdfCosString;

                if (cosString != null)
                {
                    // Calls the base directly so the override does not insert the value into the
                    // array a second time, since the array already holds it at index i.
                    base.InsertItem(i, cosString.Value);
                }
                else
                {
                    // Any entry that is not a PdfCosString, including a null entry, appears as
                    // null in the list.
                    base.InsertItem(i, null);
                }
            }
        }

        #endregion

        internal PdfCosObject OpenNode
        {
            get
            {
                return this.versionCache;
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="Collection&lt;string&gt;"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than 0. -or- index is greater than System.Collections.ObjectModel.Collection&lt;string&gt;.Count.</exception>
        protected override void InsertItem(int index, string newItem)
        {
            // The base call runs first and throws on a bad index before the array is touched, so
            // the list and array stay the same length.
            base.InsertItem(index, newItem);

            // A null item is stored as PdfCosNull.Null, so every list index still has a matching
            // array entry.
            PdfCosObject value = (newItem != null ? (PdfCosObject)new PdfCosString(newItem) : PdfCosNull.Null);

            this.versionCache.Insert(index, value);
        }

        /// <summary>
        /// Replace the element at the specified index.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than 0.-or-index is greater than System.Collections.ObjectModel.Collection&lt;string&gt;.Count</exception>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);

            PdfCosObject value = (newItem != null ? (PdfCosObject)new PdfCosString(newItem) : PdfCosNull.Null);

            this.versionCache[index] = value;
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="System.Collections.ObjectModel.Collection&lt;string&gt;"/>.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than 0.-or-index is equal to or greater than System.Collections.ObjectModel.Collection&lt;string&gt;.Count.</exception>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // As with insert, the base throws on a bad index before the array is changed.
            base.RemoveItem(index);
            this.versionCache.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the <see cref="Collection&lt;string&gt;"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.versionCache.Clear();
        }
    }
}
