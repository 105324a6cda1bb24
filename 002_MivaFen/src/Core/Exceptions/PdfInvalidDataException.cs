/*
 * A PdfException subtype whose constructors are public; the message-only one passes a null inner
 * exception along.
 */
using System;

namespace MivaFen.Core.Exceptions
{
    public class PdfInvalidDataException : PdfException
    {
        public PdfInvalidDataException(String message) 
            : this(message, null)
        { }

        public PdfInvalidDataException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
