using MivaFen.Core.Exceptions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an exception thrown when working with barcodes that contain improperly formatted data. 
    /// </summary>
    public class PdfBarcodeException : PdfException
    {
        /// <summary>
        /// Carries only a message.
        /// </summary>
        public PdfBarcodeException(string message)
            : base(message)
        {
        }
    }
}
