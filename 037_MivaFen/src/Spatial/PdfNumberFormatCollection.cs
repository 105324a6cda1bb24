/*
 * Keeps a list of PdfNumberFormat wrappers in step with a COS array that holds their dictionaries.
 * Collection<T> routes Add, Insert, the indexer setter, Remove and Clear through the overrides
 * below, and each override repeats the change in cosArray. A measure places that array in its own
 * dictionary through BatchBuildMethod.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Collections of PDF measure format dictionary.
    /// </summary>
    public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
    {
        /// <summary>
        /// Once a measure stores it, this array is part of the measure dictionary. Its
        /// non-dictionary entries get no wrapper, so list positions and array positions can differ.
        /// </summary>
        private PdfCosArray cosArray;

        /// <summary>
        /// Creates a new instance of <see cref="PdfNumberFormatCollection"/>
        /// </summary>
        public PdfNumberFormatCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Creates a new instance of <see cref="PdfNumberFormatCollection"/>
        /// </summary>
        internal PdfNumberFormatCollection(PdfCosArray array)
        {
            cosArray = array;

            for (int i = 0; i < array.Length; i++)
            {
                PdfCosDictionary dictionary = array[i] as PdfCosDictionary;
                if (dictionary != null)
                {
                    var format = new PdfNumberFormat(dictionary);
                    // base.InsertItem adds only the wrapper, because the loaded dictionary is
                    // already in cosArray and the override would insert it a second time.
                    base.InsertItem(Count, format);
                }
            }
        }

        internal PdfCosArray BatchBuildMethod
        {
            get { return cosArray; }
        }

        protected override void InsertItem(int index, PdfNumberFormat numberFormat)
        {
            base.InsertItem(index, numberFormat);

            // The dictionary is skipped if the array already holds it, so re-adding a format that
            // is still in the array creates no duplicate entry.
            if (cosArray.IndexOf(numberFormat.BatchBuildMethod) == -1)
            {
                cosArray.Insert(index, numberFormat.BatchBuildMethod);
            }
        }

        /// <summary>
        /// Replacing an item also replaces its dictionary in the COS array.
        /// </summary>
        protected override void SetItem(int index, PdfNumberFormat viewport)
        {
            // The old item's array position is found by IndexOf, not taken from index, because the
            // two positions can differ. If the old dictionary is missing, the new one is appended
            // instead.
            int cosIndex = cosArray.IndexOf(base[index].BatchBuildMethod);
            base.SetItem(index, viewport);
            if (cosIndex == -1)
            {
                cosArray.Add(viewport.BatchBuildMethod);
            }
            else
            {
                cosArray[cosIndex] = viewport.BatchBuildMethod;
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfNumberFormat removedFormat = base[index];
            base.RemoveItem(index);
            // The wrapper is read before base.RemoveItem so that its dictionary can then be
            // removed from cosArray.
            cosArray.Remove(removedFormat.BatchBuildMethod);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
