using System;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when operation cannot be performed because PDF document is encrypted with a password and a wrong password is specified.
    /// </summary>
    public class PdfInvalidPasswordException : PdfException
    {
        /// <summary>
        /// Internal, so user code cannot raise this; it is thrown only by the library when the
        /// password is wrong.
        /// </summary>
        internal PdfInvalidPasswordException(string message) : this(message, null)
        {
        }

        internal PdfInvalidPasswordException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
