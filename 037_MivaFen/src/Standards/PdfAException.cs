/*
 * Exception that carries a PdfAError code with its message; the code is fixed at construction and
 * read through ErrorCode.
 */
using MivaFen.Core.Exceptions;

namespace MivaFen.Standards
{
    public class PdfAException : PdfException
    {
        private PdfAError m_ErrorCode;

        public PdfAException(PdfAError errorCode, string message) : base(message)
        {
            m_ErrorCode = errorCode;
        }

        public PdfAError ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
        }
    }
}
