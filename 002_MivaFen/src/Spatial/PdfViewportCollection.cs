using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// A collection of viewports.
    /// </summary>
    public class PdfViewportCollection : Collection<PdfViewport>
    {
        /// <summary>
        /// This array mirrors the list's items in the same order. Each entry is the dictionary of
        /// the viewport at that index.
        /// </summary>
        PdfCosArray cosViewports;

        /// <summary>
        /// Initializes a PdfViewportCollection class.
        /// </summary>
        public PdfViewportCollection()
            : base()
        {
            this.cosViewports = new PdfCosArray();
        }

        internal PdfViewportCollection(PdfCosArray array)
            : base()
        {
            this.cosViewports = array;

            // Reading uses the base insert so the array is not written back into itself. Entries
            // that are not dictionaries are skipped, and each viewport is appended at the end of the list.
            for(int i = 0; i < array.Length; i ++)
            {
                PdfCosDictionary viewportDictionary = array[i] as PdfCosDictionary;

                if(viewportDictionary != null)
                {
                    PdfViewport viewport = new PdfViewport(viewportDictionary);
                    base.InsertItem(this.Count, viewport);
                }
            }
        }

        internal PdfCosArray CosArray
        {
            get { return this.cosViewports; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newViewport">The object to insert.</param>
        protected override void InsertItem(int index, PdfViewport newViewport)
        {
            base.InsertItem(index, newViewport);
            
            // The duplicate check lets a viewport that is already in the array be inserted without
            // adding its dictionary twice. When this is skipped, the list and the array no longer
            // match by index.
            if(cosViewports.IndexOf(newViewport.CosDictionary) == -1)
            {
                this.cosViewports.Insert(index, newViewport.CosDictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="viewport">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfViewport viewport)
        {
            // The old viewport's dictionary is replaced in the array at its own position.
            int arrayIndex = this.cosViewports.IndexOf(this[index].CosDictionary);
            base.SetItem(index, viewport);
            if(arrayIndex == -1)
            {
                this.cosViewports.Add(viewport.CosDictionary);
            }
            else
            {
                this.cosViewports[arrayIndex] = viewport.CosDictionary;
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfViewport viewport = this[index];
            base.RemoveItem(index);
            // Removes the first matching dictionary by value, not by index. If the same dictionary
            // appears twice, the one removed may not be at this index.
            this.cosViewports.Remove(viewport.CosDictionary);
        }

        /// <summary>
        /// Removes all elements.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing the array also empties the dictionary the collection was built from.
            this.cosViewports.Clear();
        }

    }
}
