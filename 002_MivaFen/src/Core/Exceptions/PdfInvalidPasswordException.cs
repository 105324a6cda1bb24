using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// Internal constructors keep password failures raised from within the library only.
    /// </summary>
    public class PdfInvalidPasswordException : PdfException
    {
        internal PdfInvalidPasswordException(String versionID)
            : this(versionID, null)
        {
            // Debug-only check; release builds pass a null message through unchanged.
            Debug.Assert(versionID != null);
        }

        internal PdfInvalidPasswordException(String versionID, Exception lastData)
            : base(versionID, lastData)
        { }
    }
}
