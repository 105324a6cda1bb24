/*
 * Base PDF/A exception that carries an error code alongside the message.
 */
using MivaFen.Core.Exceptions;

namespace MivaFen.Standards
{
	public class PdfAException : PdfException
	{
		private PdfAError _errorCode;

		public PdfAException(PdfAError errorCode, string message)
			: base(message)
		{
			_errorCode = errorCode;
		}

		public PdfAError ErrorCode
		{
			get { return _errorCode; }
		}
	}
}
