/*
 * Adds a PdfException subtype with internal constructors; the message-only form forwards a null
 * inner exception to the two-argument form.
 */
using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    public class PdfEncryptionException : PdfException
    {
        internal PdfEncryptionException(String message)
            : this(message, null)
        {
            // Runs only in DEBUG builds, after the chained constructors have finished.
            Debug.Assert(message != null);
        }

        internal PdfEncryptionException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
