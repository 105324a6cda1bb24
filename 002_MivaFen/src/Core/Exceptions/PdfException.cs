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
        internal PdfException(String versionID)
            : this(versionID, null)
        {
            Debug.Assert(versionID != null);
        }

        /// <summary>
        /// The string becomes Message and lastData becomes InnerException; both may be null here.
        /// </summary>
        internal PdfException(String versionID, Exception lastData)
            : base(versionID, lastData)
        { }
    }
}
