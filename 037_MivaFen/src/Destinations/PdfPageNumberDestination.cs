/*
 * A page destination whose element 0 is a page number rather than a page reference.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public class PdfPageNumberDestination: PdfPageDestination
    {
        public PdfPageNumberDestination()
            : base()
        {
            type = PdfDestinationType.PageNumberDestination;
        }

        internal PdfPageNumberDestination(PdfCosArray dest)
        {
            this.dataArray = dest;
            type = PdfDestinationType.PageNumberDestination;
        }

        public int PageNumber
        {
            get { return (int)(dataArray[0] as PdfCosNumber).Value; }
            set
            {
                // Negative numbers are rejected. If element 0 is not a number, a new one is placed
                // there before the value is set.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("PageNumber", "Page number value must be equal or greater than 0.");
                PdfCosNumber number = dataArray[0] as PdfCosNumber;
                if (number == null)
                {
                    number = new PdfCosNumber();
                    dataArray[0] = number;
                }
                number.Value = value;
            }
        }
    }
}
