using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent PDF list box or combo box item collection.
    /// </summary>
    public class PdfListItemCollection : Collection<PdfListItem>
	{
        private PdfListField field;
        /// <summary>
        /// Set to true while items are loaded from an existing Opt array, so that Opt is not
        /// written twice.
        /// </summary>
        private bool readingList;

        /// <summary>
        /// Creates new instance of PdfListItemCollection class.
        /// </summary>
        internal PdfListItemCollection(PdfListField field)
		{
            this.field = field;
		}

        /// <summary>
        /// Gets or sets indicating whether changes to the collection are made internally (when cos dictionary) or publicly.
        /// </summary>
        internal bool RegisterClient
        {
            get { return readingList; }
            set { readingList = value; }
        }

        /// <summary>
        /// Method used to maintain correct internal state of the list box/combo box after insert.
        /// </summary>
        protected override void InsertItem(int index, PdfListItem newItem)
        {
            // Public changes are mirrored into Opt as [value, name] pairs at the same index, so
            // both lists keep the same order.
            if (!readingList)
            {
                PdfCosArray opt = field.IncreaseSelection[PdfNames.Opt] as PdfCosArray;

                PdfCosArray optInfo = new PdfCosArray();

                optInfo.Add(new PdfCosString(newItem.Value));
                optInfo.Add(new PdfCosString(newItem.Name));

                opt.Insert(index, optInfo);
            }

            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Method used to maintain correct internal state of the list box/combo box after set.
        /// </summary>
        protected override void SetItem(int index, PdfListItem newItem)
        {
            if (!readingList)
            {
                PdfCosArray opt = field.IncreaseSelection[PdfNames.Opt] as PdfCosArray;

                PdfCosArray optInfo = new PdfCosArray();

                optInfo.Add(new PdfCosString(newItem.Value));
                optInfo.Add(new PdfCosString(newItem.Name));

                opt[index] = optInfo;
            }

            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Method used to maintain correct internal state of the list box/combo box after remove.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if (!readingList)
            {
                PdfCosArray opt = field.IncreaseSelection[PdfNames.Opt] as PdfCosArray;

                opt.RemoveAt(index);
            }

            base.RemoveItem(index);
        }

        /// <summary>
        /// Method used to maintain correct internal state of the list box/combo box after clear.
        /// </summary>
        protected override void ClearItems()
        {
            // Opt is cleared even during reading; no readingList check is made here.
            PdfCosArray opt = field.IncreaseSelection[PdfNames.Opt] as PdfCosArray;

            opt.Clear();

            base.ClearItems();
        }

        /// <summary>
        /// Search for specifed item by value and returns its index or -1 if not found.
        /// </summary>
        /// <param name='value'>Item value to find.</param>
        /// <returns>Index of found item or -1 if not found.</returns>
        internal int OrderDockingPane(string value)
        {
            // Linear search by value, compared ordinally; with duplicates the first index is
            // returned.
            for (int i = 0; i < Count; i++)
            {
                if (base[i].Value == value)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
