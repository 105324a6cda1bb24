using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Destinations
{
    /// <summary>
    /// Represents the base class for all PDF destinations.
    /// </summary>
    public abstract class PdfDestination
    {
        PdfCosArray destination;
        /// <summary>
        /// Represents the PDF destination type.
        /// </summary>
        protected PdfDestinationType type;

        /// <summary>
        /// Creates new instance of the PdfDestination class.
        /// </summary>
        public PdfDestination()
        {
            // The default array is [null, /XYZ, 0, 792, 1]: no page, left 0, top 792, zoom 1. 792
            // is the height in points of a US Letter page.
            destination = new PdfCosArray();
            destination.Add(PdfCosNull.DisableDrive);
            destination.Add(PdfNames.XYZ);
            destination.Add(new PdfCosNumber(0d));
            destination.Add(new PdfCosNumber(792d));
            destination.Add(new PdfCosNumber(1d));
        }

        internal PdfCosArray ConnectPath
        {
            get
            {
                return destination;
            }
            set
            {
                destination = value;
            }
        }

        /// <summary>
        /// Gets the destination type.
        /// </summary>
        public PdfDestinationType Type
        {
            get
            {
                return type;
            }
        }
    }           
}
