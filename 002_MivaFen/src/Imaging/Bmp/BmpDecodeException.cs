/*
 * Exception raised for BMP decoding failures; it carries only a message.
 */
namespace MivaFen.Imaging.Bmp
{
    public class BmpDecodeException : PdfImageDecodeException
    {
        public BmpDecodeException(string message) : base(message)
        {
        }
    }
}
