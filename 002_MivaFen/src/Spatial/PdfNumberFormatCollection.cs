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
        /// Wraps an existing array and adds only its dictionary elements. Each dictionary is
        /// appended at the end of the collection.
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
                    base.InsertItem(Count, numberFormat);
                }
                i++;
            }
        }
        internal PdfCosArray CosArray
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
            if (cosNumberFormats.IndexOf(numberFormat.CosDictionary)
				== -1)
            {
                cosNumberFormats.Insert(index,
					numberFormat.CosDictionary);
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
            // The old dictionary is replaced in the COS array at its own position.
            int cosIndex = cosNumberFormats.IndexOf(base[index].CosDictionary);
            base.SetItem(index, viewport);
            if (cosIndex == -1)
            {
                cosNumberFormats.Add(viewport.CosDictionary);
            }
            else
            {
                cosNumberFormats[cosIndex] = viewport.CosDictionary;
            }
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
            cosNumberFormats.Remove(numberFormat.CosDictionary);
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
