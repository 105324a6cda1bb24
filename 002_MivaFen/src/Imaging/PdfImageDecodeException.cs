/*
 * Exception type derived from PdfException, built from a message string alone.
 */
using MivaFen.Core.Exceptions;

namespace MivaFen.Imaging;

public class PdfImageDecodeException : PdfException
{
    public PdfImageDecodeException(string message) : base(message)
    {
    }
}
