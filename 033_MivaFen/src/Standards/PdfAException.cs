using System;
using MivaFen.Core.Exceptions;

namespace MivaFen.Standards
{
	/// <summary>
	/// Exception used to report PDF/A constraints violation.
	/// </summary>
	public class PdfAException : PdfException
	{
		#region Private Fields

		/// <summary>
		/// The error code lets callers tell violations apart without parsing the message. It is set
		/// once at construction and never changes.
		/// </summary>
		PdfAError errorCode;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the PdfAException class with a specified error message.
		/// </summary>
		/// <param name="errorCode">Error code.</param>
		/// <param name="message">The message that describes the error.</param>
		public PdfAException(PdfAError errorCode, string message)
			: base(message)
		{
			this.errorCode = errorCode;
		}

		#endregion

		#region Public Properties
		
		/// <summary>
		/// Gets a value that indicates the error code.
		/// </summary>
		public PdfAError ErrorCode { get { return errorCode; } }
		
		#endregion
	}
}
