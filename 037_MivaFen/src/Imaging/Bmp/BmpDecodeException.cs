namespace MivaFen.Imaging.Bmp
{
    /// <summary>
    /// The exception that is thrown when there is a problem decoding a bmp image.
    /// </summary>
    public class BmpDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Initializes a new instance of the class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public BmpDecodeException(string message)
            : base(message) { }
    }
}
