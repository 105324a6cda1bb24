/*
 * A PdfException subtype: the message-only constructor is public, while the form taking an inner
 * exception is internal.
 */
using System;

namespace MivaFen.Core.Exceptions
{
    public class PdfInvalidPageContentException : PdfException
    {
        public PdfInvalidPageContentException(String message)
            : this(message, null)
        { }

        internal PdfInvalidPageContentException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
