/*
 * Presents a COS array of PDF strings as a Collection<string> and keeps both in step. Each insert,
 * set, remove and clear first changes the list and then applies the same change at the same index
 * of the array. A null item is stored as PdfCosNull.DisableDrive. BatchBuildMethod exposes the
 * underlying array.
 */
namespace MivaFen.Core.Cos
{
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents collection of PDF strings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfStringCollection : Collection<string>
    {
        #region Initialize

        private PdfCosArray cosArray;

        /// <summary>
        /// Initializes a new instance of PdfStringCollection class that is empty.
        /// </summary>
        public PdfStringCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// base.InsertItem is called directly so that the override does not insert the same values
        /// into the array a second time. Entries that are not strings read as null, and the array
        /// keeps their original objects until that index is set.
        /// </summary>
        internal PdfStringCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;

            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosString str = cosArray[i] as PdfCosString;
                if (str != null)
                {
                    base.InsertItem(i, str.Value);
                }
                else
                {
                    base.InsertItem(i, null);
                }
            }
        }
        #endregion

        #region Properties

        internal PdfCosObject BatchBuildMethod
        {
            get { return cosArray; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The list and the array receive the item at the same index, so the indices keep matching.
        /// For example, inserting "x" at 1 into ["a","b"] gives ["a","x","b"] in both.
        /// </summary>
        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            PdfCosObject values = newItem == null ? PdfCosNull.DisableDrive : new PdfCosString(newItem);
            cosArray.Insert(index, values);
        }

        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            PdfCosObject values = newItem == null ? PdfCosNull.DisableDrive : new PdfCosString(newItem);
            cosArray[index] = values;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }

        #endregion
    }
}
