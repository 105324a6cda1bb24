using MivaFen.Imaging;

namespace MivaFen.Imaging.Gif
{
    /// <summary>
    /// Represents error that occurred during GIF image decoding.
    /// </summary>
    public class GifDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Creates new instance of <see cref="GifDecodeException"/>. 
        /// </summary>
        /// <param name="message">The exception message.</param>
        public GifDecodeException(string message) : base(message)
        {
        }
    }
}
