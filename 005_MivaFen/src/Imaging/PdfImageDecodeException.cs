/*
 * A PdfException subclass whose one constructor passes a message to the base.
 */
using MivaFen.Core.Exceptions;

namespace MivaFen.Imaging
{
    public class PdfImageDecodeException : PdfException
    {
        public PdfImageDecodeException(string message)
            : base(message)
        {
        }
    }
}
