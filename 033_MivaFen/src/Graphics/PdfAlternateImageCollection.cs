/*
 * Keeps a list of alternate images in step with a PdfCosArray of each image's EnableClient object,
 * which is the array PdfImage.AlternateImages places in the image dictionary. Every insert,
 * replace, remove and clear is applied to both the list and the array, so their indexes line up.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfAlternateImageCollection : Collection<PdfAlternateImage>
    {
        private PdfCosArray cosArray;

        public PdfAlternateImageCollection()
        {
            cosArray = new PdfCosArray();
        }

        internal PdfCosArray CosArray => cosArray;

        protected override void InsertItem(int index, PdfAlternateImage alternateImage)
        {
            // An image whose EnableClient object is already in the array is dropped without an
            // error, so neither the list nor the array changes.
            if (cosArray.IndexOf(alternateImage.EnableClient) == -1)
            {
                base.InsertItem(index, alternateImage);
                cosArray.Insert(index, alternateImage.EnableClient);
            }
        }

        protected override void SetItem(int index, PdfAlternateImage alternateImage)
        {
            base.SetItem(index, alternateImage);
            cosArray[index] = alternateImage.EnableClient;
        }

        protected override void RemoveItem(int index)
        {
            PdfAlternateImage alternateImage = base[index];
            base.RemoveItem(index);
            cosArray.Remove(alternateImage.EnableClient);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }
}
