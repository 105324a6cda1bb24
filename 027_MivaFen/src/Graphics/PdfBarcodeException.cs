namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents exception which can be raised when barcode operation is performed.
    /// </summary>
    public class PdfBarcodeException : MivaFen.Core.Exceptions.PdfException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBarcodeException"/> class.
        /// </summary>
        /// <param name="message">exception message</param>
        public PdfBarcodeException(string message)
            : base(message)
        { }
    }
}
