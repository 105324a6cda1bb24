/*
 * Keeps a list of strings and a PDF array in step, so every add, set, remove or clear on the list
 * is mirrored at the same index in the array, with null items stored as the PDF null object.
 */
namespace MivaFen.Core.Cos
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of strings.
    /// </summary>
    public class PdfStringCollection : Collection<string>
    {
        private readonly PdfCosArray _cosArray;

        /// <summary>
        /// Creates a new instance of the PdfStringCollection class.
        /// </summary>
        public PdfStringCollection()
        {
            _cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Loads existing entries through base.InsertItem so they are not written back into the
        /// array being read. Entries that are not strings load as null: an array holding a string
        /// and a number gives the string and null, and the array itself is unchanged.
        /// </summary>
        internal PdfStringCollection(PdfCosArray cosArray)
        {
            _cosArray = cosArray;
            for (var i = 0; i < cosArray.Length; i++)
            {
                var pdfCosString = cosArray[i] as PdfCosString;
                if (pdfCosString != null)
                {
                    base.InsertItem(i, pdfCosString.Value);
                }
                else
                {
                    base.InsertItem(i, null);
                }
            }
        }

        internal PdfCosObject CosObject
        {
            get
            {
                return _cosArray;
            }
        }

        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            PdfCosObject value = (newItem != null) ? new PdfCosString(newItem) : (PdfCosObject)PdfCosNull.Instance;
            _cosArray.Insert(index, value);
        }

        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            PdfCosObject obj = (newItem != null) ? new PdfCosString(newItem) : (PdfCosObject)PdfCosNull.Instance;
            _cosArray[index] = obj;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _cosArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _cosArray.Clear();
        }
    }
}
