/*
 * Keeps a list of number formats and a backing COS array in step: every insert, replace, remove
 * and clear on the list makes the matching change to the array, which CloneDirectory returns for
 * storing in a measure dictionary.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents collection of number formats.
    /// </summary>
    public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
    {
        PdfCosArray cosArray;

        /// <summary>
        /// Initializes a new instance of PdfNumberFormatCollection class.
        /// </summary>
        public PdfNumberFormatCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Entries that are not dictionaries are skipped. Items are added through base.InsertItem,
        /// so the array being read is not written back into.
        /// </summary>
        internal PdfNumberFormatCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary numberFormat = cosArray[i] as PdfCosDictionary;
                if (null != numberFormat)
                {
                    var nf = new PdfNumberFormat(numberFormat);
                    base.InsertItem(Count, nf);
                }
            }
        }

        internal PdfCosArray CloneDirectory
        {
            get
            {
                return cosArray;
            }
        }

        protected override void InsertItem(int index, PdfNumberFormat numberFormat)
        {
            base.InsertItem(index, numberFormat);
            // A dictionary that the array already holds is not inserted a second time.
            if (-1 == cosArray.IndexOf(numberFormat.CloneDirectory))
                cosArray.Insert(index, numberFormat.CloneDirectory);
        }

        protected override void SetItem(int index, PdfNumberFormat viewport)
        {
            // The backing array has the old dictionary replaced at its own position.
            PdfNumberFormat old = this[index];
            base.SetItem(index, viewport);
            int pos = cosArray.IndexOf(old.CloneDirectory);
            cosArray.Remove(old.CloneDirectory);
            // Example: for array [A, B, C] with B replaced by D, pos is 1, removal gives [A, C]
            // and insertion gives [A, D, C]; if the old dictionary is not found, D is appended at
            // the end.
            cosArray.Insert(pos == -1 ? cosArray.Length : pos, viewport.CloneDirectory);
        }

        protected override void RemoveItem(int index)
        {
            PdfNumberFormat numberFormat = this[index];
            base.RemoveItem(index);
            cosArray.Remove(numberFormat.CloneDirectory);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
