using System;

namespace MivaFen.Imaging.Tiff
{
    /// <summary>
    /// Represents a System.Exception that is thrown when creation of TIFF image fails.
    /// </summary>
    public class TiffDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Initializes a new instance of the TiffDecodeException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TiffDecodeException(string message)
            : base(message)
        {
        }
    }
}
