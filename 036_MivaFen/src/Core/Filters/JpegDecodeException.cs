namespace MivaFen.Core.Filters
{
    /// <summary>
    /// Represents JPEG decode exceptions.
    /// </summary>
    public class JpegDecodeException : MivaFen.Imaging.PdfImageDecodeException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MivaFen.Core.Filters.JpegDecodeException"/> class.
        /// </summary>
        /// <param name="message">Message describing error that occur during JPEG image processing.</param>
        public JpegDecodeException(string message)
            : base(message)
        {
        }

    }
}
