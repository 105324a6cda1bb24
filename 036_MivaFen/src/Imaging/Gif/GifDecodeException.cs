/*
 * Exception subtype for GIF decode failures; it adds nothing beyond its base's message.
 */
namespace MivaFen.Imaging.Gif
{
    public class GifDecodeException : PdfImageDecodeException
    {
        public GifDecodeException(string message) : base(message)
        {
        }
    }
}
