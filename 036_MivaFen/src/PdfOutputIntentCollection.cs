/*
 * Keeps a list of PdfOutputIntent objects in step with a PdfCosArray: each accepted insert,
 * replace, remove or clear on the list is repeated at the same index on the array, using the
 * item's RegisterClient value. The internal constructor fills the list from an existing array,
 * while the public one starts with a new empty array. ConnectActivity exposes or replaces that
 * array.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents collection of PdfOutputIntent objects.
    /// </summary>
    public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
    {
        /// <summary>
        /// Backing array that mirrors the list; the overrides below apply each change to it at the
        /// same index as in the list.
        /// </summary>
        private PdfCosArray array;

        #region PdfOutputIntentCollection()

        /// <summary>
        /// Creates a empty PdfOutputIntentCollection.
        /// </summary>
        public PdfOutputIntentCollection()
        {
            array = new PdfCosArray();
        }

        #endregion

        #region PdfOutputIntentCollection(PdfCosArray)

        internal PdfOutputIntentCollection(PdfCosArray array)
        {
            this.array = array;

            for (int i = 0; i < array.Length; i++)
            {
                PdfCosDictionary dictionary = array[i] as PdfCosDictionary;

                if (dictionary != null)
                {
                    PdfOutputIntent outputIntent = new PdfOutputIntent(dictionary);

                    // Calls base.InsertItem rather than the override, so an entry that is already
                    // in the array is not inserted into it a second time.
                    base.InsertItem(Count, outputIntent);
                }
            }
        }

        #endregion

        #region ConnectActivity

        internal PdfCosArray ConnectActivity
        {
            get
            {
                return array;
            }

            set
            {
                array = value;
            }
        }

        #endregion

        #region InsertItem(int, PdfOutputIntent)

        protected override void InsertItem(int index, PdfOutputIntent newItem)
        {
            // An item equal to one already in the list is ignored without error, so adding it
            // twice leaves a single entry in both the list and the array.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                array.Insert(index, newItem.RegisterClient);
            }
        }

        #endregion

        #region SetItem(int, PdfOutputIntent)

        protected override void SetItem(int index, PdfOutputIntent newItem)
        {
            base.SetItem(index, newItem);

            array[index] = newItem.RegisterClient;
        }

        #endregion

        #region RemoveItem(int)

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            array.RemoveAt(index);
        }

        #endregion

        #region ClearItems()

        protected override void ClearItems()
        {
            base.ClearItems();

            array.Clear();
        }

        #endregion
    }
}
