using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// Constructors are internal, so only this assembly can raise encryption failures.
    /// </summary>
    public class PdfEncryptionException : PdfException
    {
        internal PdfEncryptionException(String versionID)
            : this(versionID, null)
        {
            // Runs after the chained constructor, and only in debug builds; release builds accept
            // null.
            Debug.Assert(versionID != null);
        }

        internal PdfEncryptionException(String versionID, Exception lastData)
            : base(versionID, lastData)
        { }
    }
}
