using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents a generic collection of output intent objects that describes color properties of a document.
    ///
    /// <para>This class is NOT thread safe.</para>
    /// </summary>
    public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
    {
        /// <summary>
        /// Mirrors the items of this collection one to one, in the same order, so every change must
        /// update both.
        /// </summary>
        private PdfCosArray cosArray;

        #region public PdfOutputIntentCollection()

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOutputIntentCollection"/> class.
        /// </summary>
        public PdfOutputIntentCollection()
        {
            cosArray = new PdfCosArray();
        }

        #endregion public PdfOutputIntentCollection()

        /// <summary>
        /// Entries that are not dictionaries are skipped, so after loading, indexes here can differ
        /// from indexes in cosArray.
        /// </summary>
        internal PdfOutputIntentCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;
            for (int i = 0; i < cosArray.Length; i++)
            {
                var cosDictionary = cosArray[i] as PdfCosDictionary;
                if (cosDictionary != null)
                {
                    var pdfOutputIntent = new PdfOutputIntent(cosDictionary);
                    // Calls the base insert directly so the loaded dictionaries are not inserted
                    // into cosArray a second time.
                    base.InsertItem(Count, pdfOutputIntent);
                }
            }
        }

        internal PdfCosArray CosArray
        {
            get { return cosArray; }
            set { cosArray = value; }
        }

        #region protected virtual void InsertItem(int index, PdfOutputIntent newItem)

        /// <summary>
        /// Inserts an element into the <see cref="Collection&lt;T&gt;"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem"/> should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.-or- <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
        /// </exception>
        protected override void InsertItem(int index, PdfOutputIntent newItem)
        {
            // An item already in the collection is silently ignored, so Add does not grow Count or
            // the array for a duplicate.
            if (IndexOf(newItem) == -1) // avoid duplicates.
            {
                base.InsertItem(index, newItem);
                // Uses the same index as the managed list, which assumes both lists hold the same
                // items in the same order.
                cosArray.Insert(index, newItem.CosDictionary);
            }
        }

        #endregion protected virtual void InsertItem(int index, PdfOutputIntent newItem)

        #region protected virtual void SetItem(int index, PdfOutputIntent newItem)

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.-or- <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
        /// </exception>
        protected override void SetItem(int index, PdfOutputIntent newItem)
        {
            int cosIndex = cosArray.IndexOf(this[index].CosDictionary);
            base.SetItem(index, newItem);
            // Replaces the array slot that held the old item's dictionary; no duplicate
            // check is made here.
            if (cosIndex != -1)
                cosArray[cosIndex] = newItem.CosDictionary;
        }

        #endregion protected virtual void SetItem(int index, PdfOutputIntent newItem)

        #region protected virtual void RemoveItem(int index)

        /// <summary>
        /// Removes the element at the specified index of the <see cref="Collection&lt;T&gt;"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.-or- <paramref name="index"/> is equal to or greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
        /// </exception>
        protected override void RemoveItem(int index)
        {
            // The indexer validates the index first, so an out-of-range index throws before the
            // array is touched.
            int cosIndex = cosArray.IndexOf(this[index].CosDictionary);
            base.RemoveItem(index);
            if (cosIndex != -1)
                cosArray.RemoveAt(cosIndex);
        }

        #endregion protected virtual void RemoveItem(int index)

        #region protected virtual void ClearItems()

        /// <summary>
        /// Removes all elements from the <see cref="Collection&lt;T&gt;"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }

        #endregion protected virtual void ClearItems()
    }
}
