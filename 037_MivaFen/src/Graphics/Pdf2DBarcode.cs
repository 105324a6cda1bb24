using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Base two-dimensional barcode class.
    /// </summary>
    public abstract class Pdf2DBarcode : PdfBarcode
    {
        /// <summary>
        /// Raw binary Data.
        /// </summary>
        protected byte[] binaryData;

        /// <summary>
        /// Initializes new instance of Pdf2DBarcode class.
        /// </summary>
        public Pdf2DBarcode()
        {
            // Starts with no text, so GetData returns null until text or binary data is set.
            data = null;
            xDimension = 0.8640000224113464;
            yDimension = 9.0;
        }

        /// <summary>
        /// Gets or sets binary Data.
        /// </summary>
        public byte[] BinaryData
        {
            get
            {
                return binaryData;
            }
            set
            {
                binaryData = value;
            }
        }

        /// <summary>
        /// Gets raw barcode data.
        /// </summary>
        /// <returns>Raw barcode data.</returns>
        protected byte[] GetData()
        {
            // Binary data takes priority over text whenever both are set.
            if (binaryData != null)
            {
                return binaryData;
            }
            if (data != null)
            {
                // Text is turned into bytes only when no binary data is present; the conversion is
                // done fresh on each call.
                return DirectoryTable.ToggleSelection.SaveQueue(data);
            }
            return null;
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        /// <param name="rawData">Raw data.</param>
        protected internal override bool ValidateData(string rawData)
        {
            // Accepts any string; the encoder checks characters when it builds the codewords, as
            // the digit-pair encoder does.
            return true;
        }
    }
}
