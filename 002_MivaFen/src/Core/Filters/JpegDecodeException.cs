using MivaFen.Imaging;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// This exception is thrown when there's an unrecoverable error within the Jpeg decoder.
    /// </summary>
    public class JpegDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        public JpegDecodeException(string message)
            : base(message)
        { }
    }
}
