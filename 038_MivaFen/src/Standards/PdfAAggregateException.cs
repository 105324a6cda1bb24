using System.Collections.Generic;

namespace MivaFen.Standards
{
	/// <summary>
	/// The exception encloses a collection of inner exceptions.
	/// </summary>
	public class PdfAAggregateException : PdfAException
	{
		#region Fields
		
		private PdfAExceptionCollection innerExceptionsValue;

		#endregion
		
		#region Constructors

		/// <summary>
		/// Internal, so aggregates are only built by the library itself.
		/// </summary>
		internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> innerExceptions)
            : base(errorCode, message)
		{
			// The list is wrapped, not copied, so the caller should not alter it afterwards.
			innerExceptionsValue = new PdfAExceptionCollection(innerExceptions);
		}
		
		#endregion

		#region Instance properties

		/// <summary>
		/// Gets a collection of inner PdfAExceptions.
		/// </summary>
		/// <value>A PdfAExceptionCollection containing inner PdfAExceptions.</value>
		public PdfAExceptionCollection InnerExceptions
		{
			get { return innerExceptionsValue; }
		}
		
		#endregion
	}
}
