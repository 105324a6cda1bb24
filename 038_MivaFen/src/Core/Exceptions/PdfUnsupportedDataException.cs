using System;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when data in PDF document used in an operation is not supported.
    /// </summary>
    public class PdfUnsupportedDataException : PdfException
    {
        /// <summary>
        /// Internal constructors keep this type library-thrown; the message-only form passes a null
        /// inner exception.
        /// </summary>
        internal PdfUnsupportedDataException(string message) : this(message, null)
        {
        }

        internal PdfUnsupportedDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
