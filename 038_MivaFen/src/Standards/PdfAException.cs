using MivaFen.Core.Exceptions;

namespace MivaFen.Standards
{
	/// <summary>
	/// The exception that records standard violations on documents that follow PDF/A specifications.
	/// </summary>
	public class PdfAException : PdfException
	{
		#region Fields
		
		private PdfAError value;

		#endregion

		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the PdfAException class with the specified error code and error message.
		/// </summary>
		/// <param name="errorCode">An enumeration value representing possible failure reasons.</param>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		public PdfAException(PdfAError errorCode, string message)
            : base(message)
		{
            // The code is kept separately from the message so callers can branch on it without
            // parsing text.
            value = errorCode;
		}
		
		#endregion

		#region Instance properties

		/// <summary>
		/// Gets a value indicating the reason for the failure to process standard conformance.
		/// </summary>
		/// <value>An enumeration value representing possible failure reasons.</value>
		public PdfAError ErrorCode
		{
            get { return value; }
		}

		#endregion
	}
}
