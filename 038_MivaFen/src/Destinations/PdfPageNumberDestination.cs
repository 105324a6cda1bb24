/*
 * A page destination that names its target by number, kept as a COS number in element 0.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Destinations
{
    public class PdfPageNumberDestination : PdfPageDestination
    {
        public int PageNumber
        {
            get
            {
                PdfCosNumber pdfCosNumber = base.CosArray[0] as PdfCosNumber;
                // A non-number in element 0 reads as 0.
                return (pdfCosNumber != null) ? (int)pdfCosNumber.Value : 0;
            }
            set
            {
                // Negative numbers throw before anything is changed.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(449183), FileCollection.DetachQueue(449204));
                }
                PdfCosNumber pdfCosNumber = base.CosArray[0] as PdfCosNumber;
                // A non-number in element 0 is replaced by a new number object, which then gets
                // the value; an existing number is updated in place.
                if (pdfCosNumber == null)
                {
                    pdfCosNumber = new PdfCosNumber();
                    base.CosArray[0] = pdfCosNumber;
                }
                pdfCosNumber.Value = value;
            }
        }

        public PdfPageNumberDestination()
        {
            this.type = PdfDestinationType.PageNumberDestination;
        }

        internal PdfPageNumberDestination(PdfCosArray cosArray)
        {
            base.CosArray = cosArray;
            this.type = PdfDestinationType.PageNumberDestination;
        }
    }
}
