/*
 * A PdfException subtype offering only a message constructor, which relies on PdfException's own
 * null-message assertion.
 */
using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    public class PdfInvalidStateException : PdfException
    {
        internal PdfInvalidStateException(String message)
            : base(message)
        {
            Debug.Assert(message != null);
        }
    }
}
