using System;


namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when operation cannot be performed because PdfTextFlowLayout object used in an operation is not valid for the operation.
    /// </summary>
    public class PdfInvalidFlowLayoutException : PdfException
    {
        /// <summary>
        /// Internal, so only the library raises this when a PdfTextFlowLayout is not valid for the
        /// operation.
        /// </summary>
        internal PdfInvalidFlowLayoutException(string message) : this(message, null)
        {
        }

        internal PdfInvalidFlowLayoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
