/*
 * Page destination whose slot 0 holds a zero-based page number instead of a page reference.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    /// <summary>
    /// A destination that has a zero based page number.
    /// </summary>
    public class PdfPageNumberDestination : PdfPageDestination
    {
        #region Constructors

        public PdfPageNumberDestination()
        {
            type = PdfDestinationType.PageNumberDestination;
        }


        internal PdfPageNumberDestination(PdfCosArray cosObq)
        {
            this.ListPage = cosObq;
            type = PdfDestinationType.PageNumberDestination;
        }
        #endregion

        #region Properties

        public int PageNumber
        {
            get
            {
                // Slot 0 must hold a PdfCosNumber; if it holds anything else, the as-cast yields
                // null and reading Value throws.
                return (int)(ListPage[0] as PdfCosNumber).Value;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "A zero based page number must be greater than or equal to zero.");
                }
                // An existing number object is updated in place, and a new one is created only
                // when slot 0 doesn't yet hold a number.
                PdfCosNumber number = ListPage[0] as PdfCosNumber;
                if (number == null)
                {
                    number = new PdfCosNumber();
                    ListPage[0] = number;
                }
                number.Value = value;
            }
        }

        #endregion
    }
}
