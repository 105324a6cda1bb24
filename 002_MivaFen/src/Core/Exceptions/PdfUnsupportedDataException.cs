using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// Only this assembly can raise it, with or without a wrapped cause.
    /// </summary>
    public class PdfUnsupportedDataException : PdfException
    {
        internal PdfUnsupportedDataException(String versionID)
            : this(versionID, null)
        {
            // Asserted only in debug builds, after construction already finished.
            Debug.Assert(versionID != null);
        }

        internal PdfUnsupportedDataException(String versionID, Exception lastData)
            : base(versionID, lastData)
        { }
    }
}
