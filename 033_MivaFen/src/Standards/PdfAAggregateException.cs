using System.Collections.Generic;

namespace MivaFen.Standards
{
	/// <summary>
	/// Exception used to report PDF/A constraints violation.
	/// </summary>
	public class PdfAAggregateException : PdfAException
	{
		#region Private Fields

		PdfAExceptionCollection innerExceptions;

		#endregion

		#region Internal Constructors

		/// <summary>
		/// ReadOnlyCollection wraps the list it is given, so later changes to that list show
		/// through InnerExceptions.
		/// </summary>
		internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> innerExceptions) : base(errorCode, message)
		{
			this.innerExceptions = new PdfAExceptionCollection(innerExceptions);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a collection of one or more PdfAException objects that were thrown during the validation.
		/// </summary>
		public PdfAExceptionCollection InnerExceptions { get { return innerExceptions; } }

		#endregion
	}
}
