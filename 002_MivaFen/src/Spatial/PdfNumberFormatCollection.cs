using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents the PdfNumberFormat objects collection.
    /// </summary>
    public class PdfNumberFormatCollection :
		Collection<PdfNumberFormat>
    {
        private PdfCosArray cosNumberFormats;
        /// <summary>
        /// Initializes a new instance of the PdfNumberFormatCollection class.
        /// </summary>
        public PdfNumberFormatCollection()
        {
            cosNumberFormats = new PdfCosArray();
        }
        /// <summary>
        /// Wraps an existing array and adds only its dictionary elements. Because index i keeps
        /// counting past skipped elements, a non-dictionary entry before the end can make the
        /// insert index exceed the item count.
        /// </summary>
        internal PdfNumberFormatCollection(PdfCosArray array)
        {
            this.cosNumberFormats = array;
            int i = 0;
            while (i < array.Length)
            {
                PdfCosDictionary pdfCosDictionary = array[i]
					as PdfCosDictionary;
                if (pdfCosDictionary != null)
                {
                    PdfNumberFormat numberFormat = new
						PdfNumberFormat(pdfCosDictionary);
                    // Calls base.InsertItem directly so that the array being read is not written
                    // back into.
                    base.InsertItem(i, numberFormat);
                }
                i++;
            }
        }
        internal PdfCosArray OpenDomain
		{
			get
			{
				return cosNumberFormats;
			}
		}
        /// <summary>
        /// Inserts an item into this collection at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="numberFormat">Number format.</param>
        protected override void InsertItem(int index,
			PdfNumberFormat numberFormat)
        {
            base.InsertItem(index, numberFormat);
            // The dictionary is added only when the array does not already hold it, so the loading
            // constructor and shared dictionaries cause no duplicates.
            if (cosNumberFormats.IndexOf(numberFormat.OpenDomain)
				== -1)
            {
                cosNumberFormats.Insert(index,
					numberFormat.OpenDomain);
            }
        }
        /// <summary>
        /// Sets the item in this collection at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="viewport">Number format.</param>
        protected override void SetItem(int index, PdfNumberFormat
			viewport)
        {
            // Only the managed list is replaced here; the COS array keeps the old dictionary at
            // this index.
            base.SetItem(index, viewport);
        }
        /// <summary>
        /// Removes the item in this collection at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        protected override void RemoveItem(int index)
        {
            PdfNumberFormat numberFormat = base[index];
            base.RemoveItem(index);
            // Removal is by object identity in the COS array, not by index, so the two lists can
            // get out of step if they were not aligned.
            cosNumberFormats.Remove(numberFormat.OpenDomain);
        }
        /// <summary>
        /// Clears the items in this collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Empties the array shared with the PDF as well, so every number format is removed
            // from the document.
            cosNumberFormats.Clear();
        }
    }
}
