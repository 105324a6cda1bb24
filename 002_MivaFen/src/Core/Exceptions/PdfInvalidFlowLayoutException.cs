using System;
using System.Diagnostics;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// Callers cannot construct this; only layout code inside the assembly raises it.
    /// </summary>
    public class PdfInvalidFlowLayoutException : PdfException
    {
        internal PdfInvalidFlowLayoutException(String versionID)
            : this(versionID, null)
        {
            // Checked only in debug builds, after the base has already stored the message.
            Debug.Assert(versionID != null);
        }

        internal PdfInvalidFlowLayoutException(String versionID, Exception lastData)
            : base(versionID, lastData)
        { }
    }
}
