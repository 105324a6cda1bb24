namespace MivaFen.Imaging.Bmp
{
    /// <summary>
    /// Represents an error during decompression operation.
    /// </summary>
    public class BmpDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BmpDecodeException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">An error message.</param>
        public BmpDecodeException(string message) : base(message) { }
    }
}
