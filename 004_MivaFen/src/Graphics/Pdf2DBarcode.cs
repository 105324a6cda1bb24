/*
 * Base for two-dimensional barcodes that encode bytes rather than text. GetData prefers BinaryData
 * and otherwise converts the inherited data string, and ValidateData accepts any input.
 */
namespace MivaFen.Graphics
{
    using MivaFen.Xamarin.Android;

    /// <summary>
    /// Represents the base PDF 2D barcode.
    /// </summary>
    public abstract class Pdf2DBarcode : PdfBarcode
    {
        /// <summary>
        /// Pdf2DBarcode constructor.
        /// </summary>
        public Pdf2DBarcode() : base()
        {
            this.data = null;

            this.xDimension = 0.864F;
            this.yDimension = 9F;
        }

        protected byte[] binaryData;

        /// <summary>
        /// Gets or sets the binary data to encode.
        /// </summary>
        public byte[] BinaryData
        {
            get { return binaryData; }
            set { this.binaryData = value; }
        }

        /// <summary>
        /// Returns BinaryData as it is when it is set, even if data also holds a string. Only when
        /// BinaryData is null is data converted through AttachAspect, and null comes back when
        /// neither is set.
        /// </summary>
        protected byte[] GetData()
        {
            if (this.binaryData != null)
            {
                return this.binaryData;
            }
            else
            {
                if (this.data != null)
                {
                    return MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(this.data);
                }
                else
                {
                    return null;
                }
            }
        }

        protected internal override bool ValidateData(string rawData)
        {
            return true;
        }
    }
}
