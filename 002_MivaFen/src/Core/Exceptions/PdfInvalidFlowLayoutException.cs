/*
 * A PdfException subtype with internal constructors; the single-argument form chains with a null
 * inner exception.
 */
using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    public class PdfInvalidFlowLayoutException : PdfException
    {
        internal PdfInvalidFlowLayoutException(String message)
            : this(message, null)
        {
            // Checked only when DEBUG is defined, so release builds accept a null message here.
            Debug.Assert(message != null);
        }

        internal PdfInvalidFlowLayoutException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
