using System;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown by an API. The exception provides an information about the error.
    /// </summary>
    /// <remarks>
    /// <para>Use PdfException object when throwing exceptions explicitly. Otherwise, the information associated with the exception will not be available in the debug trace.</para>
    /// </remarks>
    public class PdfException : ApplicationException
    {
        /// <summary>
        /// Internal constructors mean only this library can create the base type; callers can catch
        /// it but not throw it directly.
        /// </summary>
        internal PdfException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// Passes the inner exception to ApplicationException unchanged, so a null value simply
        /// means no underlying cause.
        /// </summary>
        internal PdfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
