using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen
{
    /// <summary>
    /// Represents list of generic PDF output intents.
    /// </summary>
    public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
    {
        /// <summary>
        /// Kept in step with the list: every change is applied to both at the same index.
        /// </summary>
        private PdfCosArray cosArray;

        /// <summary>
        /// Initializes new instance of the PdfOutputIntentCollection class.
        /// </summary>
        public PdfOutputIntentCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Initializes new instance of the PdfOutputIntentCollection class.
        /// </summary>
        /// <param name="cosArray">Cos array.</param>
        internal PdfOutputIntentCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;

            // Non-dictionary entries are skipped, so list and array positions match only when
            // every entry is a dictionary.
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary dictionary = cosArray[i] as PdfCosDictionary;

                if (dictionary != null)
                {
                    PdfOutputIntent outputIntent = new PdfOutputIntent(dictionary);
                    // base.InsertItem is called directly so that the dictionaries already in
                    // cosArray are not inserted into it a second time.
                    base.InsertItem(Count, outputIntent);
                }
            }
        }

        internal PdfCosArray CosArray
        {
            get
            {
                return cosArray;
            }
            set
            {
                cosArray = value;
            }
        }

        /// <summary>
        /// Inserts output intent to collection at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Pdf generic output intent.</param>
        protected override void InsertItem(int index, PdfOutputIntent newItem)
        {
            // Inserting an intent that is already in the list is ignored without error, and
            // nothing is added to cosArray.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                cosArray.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Sets output intent at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Pdf generic output intent.</param>
        protected override void SetItem(int index, PdfOutputIntent newItem)
        {
            base.SetItem(index, newItem);
            cosArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes output intent from collection at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            cosArray.RemoveAt(index);
        }

        /// <summary>
        /// Clears collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
