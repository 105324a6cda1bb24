/*
 * Defines the exception raised when JPEG data cannot be decoded, a specialised PDF image decode
 * error that carries only a message.
 */
using MivaFen.Imaging;

namespace MivaFen.Core.Filters
{
    public class JpegDecodeException : PdfImageDecodeException
    {
        public JpegDecodeException(string message)
            : base(message)
        {
        }
    }
}
