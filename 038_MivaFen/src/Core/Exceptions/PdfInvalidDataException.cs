using System;


namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when data has invalid structure and cannot be read.
    /// </summary>
    public class PdfInvalidDataException : PdfException
    {
        /// <summary>
        /// Initialize PdfInvalidDataException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public PdfInvalidDataException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// Initialize PdfInvalidDataException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Reference to inner exception.</param>
        public PdfInvalidDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
