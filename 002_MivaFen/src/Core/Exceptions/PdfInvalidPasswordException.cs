/*
 * A PdfException subtype with internal constructors; a message alone is forwarded with a null
 * inner exception.
 */
using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    public class PdfInvalidPasswordException : PdfException
    {
        internal PdfInvalidPasswordException(String message)
            : this(message, null)
        {
            // Evaluated only in DEBUG builds.
            Debug.Assert(message != null);
        }

        internal PdfInvalidPasswordException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
