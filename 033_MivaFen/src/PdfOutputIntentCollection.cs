/*
 * Keeps a list of output intents and a COS array of their dictionaries in the same order, so index
 * i in one matches index i in the other. Every list change made through Collection<T> is repeated
 * on the array right after the base change.
 */
namespace MivaFen
{
    using MivaFen.Core.Cos;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents PDF document output intent collection.
    /// </summary>
    /// <preliminary/>
    public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
    {
        private PdfCosArray m_cosArray;

        /// <summary>
        /// Initializes a new instance of the PdfOutputIntentCollection class.
        /// </summary>
        public PdfOutputIntentCollection()
        {
            m_cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Items go through base.InsertItem so dictionaries already in the array are not inserted
        /// again; entries that are not dictionaries produce no item.
        /// </summary>
        internal PdfOutputIntentCollection(PdfCosArray cosArray)
        {
            m_cosArray = cosArray;

            for (int i = 0; i < cosArray.Length; i++) 
            {
                PdfCosDictionary outputIntentsCosDict = m_cosArray[i] as PdfCosDictionary;
                if (outputIntentsCosDict != null)
                {
                    PdfOutputIntent outputIntent = new PdfOutputIntent(outputIntentsCosDict);
                    base.InsertItem(base.Count, outputIntent);
                }
            }
        }

        internal PdfCosArray CosArray
        {
            get
            {
                return m_cosArray;
            }
            set
            {
                m_cosArray = value;
            }
        }

        /// <summary>
        /// An intent already in the list is ignored without error, leaving both the list and the
        /// array unchanged.
        /// </summary>
        protected override void InsertItem(int index, PdfOutputIntent item)
        {
            if (base.IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
                m_cosArray.Insert(index, item.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfOutputIntent item)
        {
            base.SetItem(index, item);
            m_cosArray[index] = item.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_cosArray.Clear();
        }
    }
}
