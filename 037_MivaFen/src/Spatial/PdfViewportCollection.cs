/*
 * Keeps a list of PdfViewport wrappers in step with a COS array of viewport dictionaries.
 * Collection<T> sends every add, replace, remove and clear through the overrides below, and each
 * override repeats the change in cosArray using the dictionary exposed by LoadDisk.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Collection of PDF viewports.
    /// </summary>
    public class PdfViewportCollection : Collection<PdfViewport>
    {
        /// <summary>
        /// Array entries that are not dictionaries get no wrapper, so a viewport's position in the
        /// list can differ from its position here.
        /// </summary>
        private PdfCosArray cosArray;

        /// <summary>
        /// Creates a new instance of <see cref="PdfViewportCollection"/>
        /// </summary>
        public PdfViewportCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Creates a new instance of <see cref="PdfViewportCollection"/>
        /// </summary>
        internal PdfViewportCollection(PdfCosArray array)
        {
            cosArray = array;

            for (int i = 0; i < array.Length; i++)
            {
                var dictionary = array[i] as PdfCosDictionary;
                if (dictionary != null)
                {
                    var viewport = new PdfViewport(dictionary);
                    // base.InsertItem is used because the dictionary is already in array, and the
                    // override would insert it again.
                    base.InsertItem(Count, viewport);
                }
            }
        }

        internal PdfCosArray BatchBuildMethod
        {
            get { return cosArray; }
        }

        protected override void InsertItem(int index, PdfViewport newViewport)
        {
            base.InsertItem(index, newViewport);

            // A dictionary already in the array is not inserted again, which avoids duplicates
            // when a viewport is re-added.
            if (cosArray.IndexOf(newViewport.LoadDisk) == -1)
            {
                cosArray.Insert(index, newViewport.LoadDisk);
            }
        }

        /// <summary>
        /// Replacing an item also replaces the old dictionary in the COS array.
        /// </summary>
        protected override void SetItem(int index, PdfViewport viewport)
        {
            // The old item is located by identity, because list and array positions can differ. If
            // it is not found, the new dictionary is appended.
            int cosIndex = cosArray.IndexOf(base[index].LoadDisk);
            base.SetItem(index, viewport);
            if (cosIndex == -1)
            {
                cosArray.Add(viewport.LoadDisk);
            }
            else
            {
                cosArray[cosIndex] = viewport.LoadDisk;
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfViewport removedViewport = base[index];
            base.RemoveItem(index);
            // The wrapper is taken before base.RemoveItem so that its dictionary can then be
            // removed from cosArray.
            cosArray.Remove(removedViewport.LoadDisk);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            // Both lists are emptied, so the array held by the parent dictionary is cleared too.
            cosArray.Clear();
        }
    }
}
