using System;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when operation cannot be performed because content of the PDF document used in the operation is invalid or cannot be read for the operation.
    /// </summary>
    public class PdfInvalidPageContentException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfInvalidPageContentException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PdfInvalidPageContentException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// Only the one-argument constructor is public; wrapping an inner exception is kept
        /// internal to the library.
        /// </summary>
        internal PdfInvalidPageContentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
