using MivaFen.Core.Exceptions;

namespace MivaFen.Standards
{
    /// <summary>
    /// Represents exception that is thrown during the validation of PdfA-1 document.
    /// </summary>
    public class PdfAException : PdfException
    {
        /// <summary>
        /// Set once in the constructor, so callers can branch on the error kind without parsing the
        /// message.
        /// </summary>
        PdfAError _ErrorCode;

        /// <summary>
        /// Initializes instance of the <see cref="PdfAException"/> class using exception error code and message.
        /// </summary>
        /// <param name="errorCode">The exception error code.</param>
        /// <param name="message">Text description of the error.</param>
        public PdfAException(PdfAError errorCode, string message)
            : base(message)
        {
            _ErrorCode = errorCode;
        }

        /// <summary>
        /// Gets <see cref="PdfAError"/> of the <see cref="PdfAException"/> object.
        /// </summary>
        public PdfAError ErrorCode { get { return _ErrorCode; } }
    }
}
