namespace MivaFen.Graphics
{
    using MivaFen.Core.Exceptions;

    /// <summary>
    /// Represents exception that occur when working with barcodes.
    /// </summary>
    public class PdfBarcodeException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the PdfBarcodeException class with a specified error message.
        /// </summary>
        /// <param name="message">message that describes the error</param>
        public PdfBarcodeException(string message) : base(message)
        {
        }
    }
}
