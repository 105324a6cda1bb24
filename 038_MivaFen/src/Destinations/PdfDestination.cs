/*
 * Base for the destination kinds, holding the destination as a COS array that subclasses read and
 * edit by index.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public abstract class PdfDestination
    {
        private PdfCosArray cosArray;
        protected PdfDestinationType type;

        internal PdfCosArray CosArray
        {
            get
            {
                return this.cosArray;
            }
            set
            {
                this.cosArray = value;
            }
        }

        public PdfDestination()
        {
            this.cosArray = new PdfCosArray();
            // Default array: element 0, the mode name XYZ, then 0, 792 and 1, which
            // PdfPageDestination reads as Left, Top and Zoom (1 reads as 100%).
            this.cosArray.Add(PdfCosNull.UpdateOptions);
            this.cosArray.Add(PdfNames.XYZ);
            this.cosArray.Add(new PdfCosNumber(0.0));
            this.cosArray.Add(new PdfCosNumber(792.0));
            this.cosArray.Add(new PdfCosNumber(1.0));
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
