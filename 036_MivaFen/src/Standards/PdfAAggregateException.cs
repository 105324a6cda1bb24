using System.Collections.Generic;

namespace MivaFen.Standards
{
    /// <summary>
    /// Represents aggregation of <see cref="PdfAException"/> objects.
    /// </summary>
    public class PdfAAggregateException : PdfAException
    {
        PdfAExceptionCollection _Exceptions;

        /// <summary>
        /// The list is wrapped, not copied, so it should not be changed after construction.
        /// </summary>
        internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> exceptions)
            : base(errorCode, message)
        {
            _Exceptions = new PdfAExceptionCollection(exceptions);
        }

        /// <summary>
        /// Gets the list of exceptions.
        /// </summary>
        public PdfAExceptionCollection InnerExceptions { get { return _Exceptions; } }
    }
}
