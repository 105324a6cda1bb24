using System.Collections.Generic;
using MivaFen.Core.Exceptions;
using System.Collections.ObjectModel;

namespace MivaFen.Standards
{
	/// <summary>
	/// Represents exception that occured during PDF/A conversion and contains list of occured exceptions in
	/// <see cref="P:MivaFen.Standards.PdfAAggregateException.InnerExceptions"/>.
	/// </summary>
	public class PdfAAggregateException : PdfAException
	{
		private PdfAExceptionCollection _exceptionCollection;
		internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> innerList)
			: base(errorCode, message)
		{
			// Wraps the caller's list without copying it, so later changes to that list show
			// through InnerExceptions.
			this._exceptionCollection = new PdfAExceptionCollection(innerList);
		}

		/// <summary>
		/// Gets collection of inner exceptions.
		/// </summary>
		public PdfAExceptionCollection InnerExceptions
		{
			get { return _exceptionCollection; }
		}
	}

	/// <summary>
	/// Represents exception that occured during PDF/A conversion and contains PDF/A specific error code.
	/// </summary>
	public class PdfAException : PdfException
	{
		private PdfAError _errorCode;

		/// <summary>
		/// Creates new PdfAException.
		/// </summary>
		/// <param name="errorCode">PDF/A conversion error code.</param>
		public PdfAException(PdfAError errorCode, string message)
			: base(message)
		{
			// The code is kept apart from the message so callers can branch on it without parsing
			// text.
			this._errorCode = errorCode;
		}

		/// <summary>
		/// Gets PDF/A conversion error code.
		/// </summary>
		public PdfAError ErrorCode
		{
			get { return _errorCode; }
		}
	}

	/// <summary>
	/// Represents collection of PDF/A exceptions that occurred during conversion.
	/// </summary>
	public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
	{
		/// <summary>
		/// ReadOnlyCollection blocks edits through this collection only; it stays a view of the
		/// given list, and a null list throws.
		/// </summary>
		internal PdfAExceptionCollection(List<PdfAException> list)
			: base(list)
		{
		}
	}
}
