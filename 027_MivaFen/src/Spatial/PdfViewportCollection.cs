/*
 * Keeps a list of viewports and a backing COS array of their dictionaries in step, applying each
 * insert, replace, remove and clear to both; CloneDirectory returns that array. The array-reading
 * constructor skips non-dictionary entries and adds items through base.InsertItem, so it does not
 * write into the array it reads.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents collection of PdfViewport objects embedded in PDF document.
    /// </summary>
    public class PdfViewportCollection : Collection<PdfViewport>
    {
        PdfCosArray cosArray;

        /// <summary>
        /// Initializes a new instance of PdfViewportCollection class.
        /// </summary>
        public PdfViewportCollection()
        {
            cosArray = new PdfCosArray();
        }

        internal PdfViewportCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary viewport = cosArray[i] as PdfCosDictionary;
                if (null != viewport)
                {
                    PdfViewport v = new PdfViewport(viewport);
                    base.InsertItem(Count, v);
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

        protected override void InsertItem(int index, PdfViewport newViewport)
        {
            base.InsertItem(index, newViewport);
            // The viewport's dictionary is added only if the array does not already hold it, so no
            // duplicate entry appears.
            if (-1 == cosArray.IndexOf(newViewport.AddOutline))
                cosArray.Insert(index, newViewport.AddOutline);
        }

        protected override void SetItem(int index, PdfViewport viewport)
        {
            // Replacing an item also replaces its dictionary in the backing array.
            PdfViewport oldViewport = this[index];
            base.SetItem(index, viewport);
            int cosIndex = cosArray.IndexOf(oldViewport.AddOutline);
            // If the old dictionary is not in the array, the array is left unchanged, unlike the
            // number format collection, which appends the new one.
            if (-1 != cosIndex)
            {
                cosArray.Remove(oldViewport.AddOutline);
                cosArray.Insert(cosIndex, viewport.AddOutline);
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfViewport viewport = this[index];
            base.RemoveItem(index);
            // Removal from the array goes by dictionary, not by the list index.
            cosArray.Remove(viewport.AddOutline);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
