namespace MivaFen.Imaging.Tiff
{
    /// <summary>
    /// Represents a type of <see cref="PdfImageDecodeException"/> exception, that is thrown when image decoding fails.
    /// </summary>
    public class TiffDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TiffDecodeException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TiffDecodeException(string message) : base(message)
        {
        }
    }
}
