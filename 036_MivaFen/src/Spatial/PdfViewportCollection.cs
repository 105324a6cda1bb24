using System;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;

namespace MivaFen.Spatial
{
    public class PdfViewportCollection : Collection<PdfViewport>
    {
        /// <summary>
        /// This is the document's viewport array; the overrides below keep it in step with the
        /// managed list.
        /// </summary>
        private PdfCosArray viewportsArray;

        /// <summary>
        /// Initializes new instance if PdfViewportCollection class.
        /// </summary>
        public PdfViewportCollection()
        {
            this.viewportsArray = new PdfCosArray();
        }

        /// <summary>
        /// Initializes new instance if PdfViewportCollection class.
        /// </summary>
        internal PdfViewportCollection(PdfCosArray viewportsArray)
        {
            this.viewportsArray = viewportsArray;

            // Non-dictionary entries are skipped, so list and array indexes can differ after one.
            for(var i = 0; i < viewportsArray.Length; i++)
            {
                var viewportDictionary = viewportsArray[i] as PdfCosDictionary;
                if (viewportDictionary != null)
                {
                    var item = new PdfViewport(viewportDictionary);
                    // The base insert avoids adding the dictionary back into the array it came
                    // from.
                    base.InsertItem(this.Count, item);
                }
            }

        }


        /// <summary>
        /// Gets viewports collection.
        /// </summary>
        internal PdfCosArray ViewportsArray
        {
            get
            {
                return viewportsArray;
            }
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the item should be inserted.</param>
        /// <param name="newViewport">The item to insert.</param>
        protected override void InsertItem(int index, PdfViewport newViewport)
        {
            base.InsertItem(index, newViewport);
            // A dictionary already in the array is not added a second time.
            if(viewportsArray.IndexOf(newViewport.ViewportDictionary) == -1)
                viewportsArray.Insert(index, newViewport.ViewportDictionary);
        }

        /// <summary>
        /// Replaces the item at the specified index with the specified item.
        /// </summary>
        /// <param name="index">The zero-based index of the element to be stored.</param>
        /// <param name="viewport">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfViewport viewport)
        {
            // The replaced viewport's dictionary is swapped for the new one in the array.
            PdfViewport oldViewport = this[index];
            base.SetItem(index, viewport);
            int arrayIndex = viewportsArray.IndexOf(oldViewport.ViewportDictionary);
            if (arrayIndex != -1)
            {
                viewportsArray[arrayIndex] = viewport.ViewportDictionary;
            }
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to be removed.</param>
        protected override void RemoveItem(int index)
        {
            // The viewport is captured first so its dictionary can still be removed from the array
            // after the list removal.
            PdfViewport viewport = this[index];
            base.RemoveItem(index);
            viewportsArray.Remove(viewport.ViewportDictionary);
        }

        /// <summary>
        /// Clears the contents of the System.Collections.ObjectModel.Collection<T> collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing also empties the document's array, so every viewport is removed from the
            // document.
            viewportsArray.Clear();
        }
    }
}
