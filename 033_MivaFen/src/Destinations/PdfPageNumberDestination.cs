/*
 * Targets a page by number, kept as a number object in slot 0 of the destination array.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{

    /// <summary>
    /// Represents destination to page with specified number.
    /// </summary>
    public class PdfPageNumberDestination : PdfPageDestination
    {

        /// <summary>
        /// PdfPageNumberDestination constructor
        /// </summary>
        public PdfPageNumberDestination()
        {
            type = PdfDestinationType.PageNumberDestination;
        }

        internal PdfPageNumberDestination(PdfCosArray destinationArray)
        {
            RebuildActivity = destinationArray;
            type = PdfDestinationType.PageNumberDestination;
        }

        /// <summary>
        /// Page number to which the destination object leads.
        /// </summary>
        public int PageNumber
        {
            // Expects slot 0 to hold a number. The cast truncates a fractional value toward zero.
            get => (int)((RebuildActivity[0] as PdfCosNumber).Value);

            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("PageNumber", "PageNumber cannot be less than 0.");
                }

                PdfCosNumber numberObject = (RebuildActivity[0] as PdfCosNumber);
                // The base default array has a null object in slot 0, so the first assignment on a
                // new instance replaces it with a number object, and later assignments update that
                // object.
                if (numberObject == null)
                {
                    numberObject = new PdfCosNumber();
                    RebuildActivity[0] = numberObject;
                }

                numberObject.Value = value;
            }

        }

    }

}
