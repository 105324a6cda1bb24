namespace MivaFen.Rendering
{
	/// <summary>
	/// Describes rendering error.
	/// </summary>
	public class PdfRenderingError
	{
		private int privatePageNumber;
		private PdfRenderingErrorType privateErrorType;
		private string privateMessage;

		/// <summary>
		/// Instances are only created inside the library. All three values are fixed at
		/// construction and exposed read-only.
		/// </summary>
		internal PdfRenderingError(int pageNumber, PdfRenderingErrorType errorType, string message)
		{
			privatePageNumber = pageNumber;
			privateErrorType = errorType;
			privateMessage = message;
		}

		/// <summary>
		/// Gets the page number.
		/// </summary>
		public int PageNumber
		{
			get { return privatePageNumber; }
		}

		/// <summary>
		/// Gets the error type.
		/// </summary>
		public PdfRenderingErrorType ErrorType
		{
			get { return privateErrorType; }
		}

		/// <summary>
		/// Gets the error message.
		/// </summary>
		public string Message
		{
			get { return privateMessage; }
		}
	}
}
