using MivaFen.Imaging;
                                              
namespace MivaFen.Imaging.Png
{
    /// <summary>
    /// Represents error that occurred during PNG image decoding.
    /// </summary>
    public class PngDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Creates new instance of <see cref="PngDecodeException"/>. 
        /// </summary>
        /// <param name="message"> The exception message.</param>
        public PngDecodeException(string message) : base(message)
        {
        }
    }
}
