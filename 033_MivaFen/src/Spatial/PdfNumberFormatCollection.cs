/*
 * Keeps a Collection of PdfNumberFormat wrappers in step with the COS array that stores their
 * dictionaries. The overridden InsertItem, SetItem, RemoveItem and ClearItems each run the base
 * list change first. They then repeat that change on the array, using each wrapper's
 * UnregisterClient dictionary.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Spatial
{
    public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
    {
        private PdfCosArray cosNumberFormats;

        public PdfNumberFormatCollection()
        {
            this.cosNumberFormats = new PdfCosArray();
        }

        internal PdfNumberFormatCollection(PdfCosArray cosNumberFormats)
        {
            this.cosNumberFormats = cosNumberFormats;
            // Elements that are not dictionaries are skipped, so Count can be lower than the array
            // length.
            for (int i = 0; i < cosNumberFormats.Length; i++)
            {
                PdfCosDictionary numberFormatDictionary = cosNumberFormats[i] as PdfCosDictionary;
                if (numberFormatDictionary != null)
                {
                    PdfNumberFormat numberFormat = new PdfNumberFormat(numberFormatDictionary);
                    // base.InsertItem bypasses the override, so dictionaries already in the array
                    // are not inserted a second time.
                    base.InsertItem(this.Count, numberFormat);
                }
            }
        }

        internal PdfCosArray UnregisterClient
        {
            get { return this.cosNumberFormats; }
        }

        protected override void InsertItem(int index, PdfNumberFormat numberFormat)
        {
            base.InsertItem(index, numberFormat);

            // A dictionary already present is not added again. Inserting the same wrapper twice
            // gives two list entries but one array element.
            if (this.cosNumberFormats.IndexOf(numberFormat.UnregisterClient) == -1)
            {
                this.cosNumberFormats.Insert(index, numberFormat.UnregisterClient);
            }
        }

        protected override void SetItem(int index, PdfNumberFormat viewport)
        {
            base.SetItem(index, viewport);

            this.cosNumberFormats[index] = viewport.UnregisterClient;
        }

        protected override void RemoveItem(int index)
        {
            // Read before the base removal, after which this[index] would refer to the next item.
            PdfNumberFormat numberFormat = this[index];

            base.RemoveItem(index);

            // The array entry is removed by matching the dictionary rather than by index.
            this.cosNumberFormats.Remove(numberFormat.UnregisterClient);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            this.cosNumberFormats.Clear();
        }
    }
}
