/*
 * Base for PDF destinations: each instance carries a COS array, which the constructor fills with a
 * null first entry, the XYZ name and the numbers 0, 792 and 1. Subclasses set the type field and
 * may replace or clear the array through ListPage.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public abstract class PdfDestination
    {
        private PdfCosArray destinationArray;
        protected PdfDestinationType type;
        public PdfDestination()
        {
            this.destinationArray = new PdfCosArray();
            this.destinationArray.Add(PdfCosNull.CleanAssembly);
            this.destinationArray.Add(PdfNames.XYZ);
            this.destinationArray.Add(new PdfCosNumber(0.0));
            this.destinationArray.Add(new PdfCosNumber(792.0));
            this.destinationArray.Add(new PdfCosNumber(1.0));
        }

        internal PdfCosArray ListPage
        {
            get
            {
                return this.destinationArray;
            }
            set
            {
                this.destinationArray = value;
            }
        }

        public PdfDestinationType Type
        {
            get
            {
                return this.type;
            }
        }
    }
}
