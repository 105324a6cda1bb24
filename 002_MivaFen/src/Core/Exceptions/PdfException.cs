using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// Root of the library's error types, so one catch of this type covers every failure raised
    /// from these files.
    /// </summary>
    public class PdfException : Exception
    {
        internal PdfException(String message)
            : this(message, null)
        {
            Debug.Assert(message != null);
        }

        /// <summary>
        /// The string becomes Message and innerException becomes InnerException; both may be null here.
        /// </summary>
        internal PdfException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
