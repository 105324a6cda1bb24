/*
 * A PdfException subtype with internal constructors; passing only a message chains through the
 * two-argument form with a null inner exception.
 */
using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    public class PdfUnsupportedDataException : PdfException
    {
        internal PdfUnsupportedDataException(String message)
            : this(message, null)
        {
            Debug.Assert(message != null);
        }

        internal PdfUnsupportedDataException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
