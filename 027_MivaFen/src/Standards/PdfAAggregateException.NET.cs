/*
 * Groups several PDF/A exceptions under one error code and message, exposing them as a read-only
 * collection.
 */
using System.Collections.Generic;

namespace MivaFen.Standards
{
	public class PdfAAggregateException : PdfAException
	{
		private PdfAExceptionCollection _innerExceptions;

		internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> innerExceptions)
			: base(errorCode, message)
		{
			_innerExceptions = new PdfAExceptionCollection(innerExceptions);
		}

		public PdfAExceptionCollection InnerExceptions
		{
			get { return _innerExceptions; }
		}
	}
}
