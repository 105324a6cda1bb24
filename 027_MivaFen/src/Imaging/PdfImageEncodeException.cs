namespace MivaFen.Imaging
{
	/// <summary>
	/// Thrown when bitmap data cannot be encoded.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class PdfImageEncodeException : Core.Exceptions.PdfException
	{
		/// <summary>
		///  Initializes a new instance of the <see cref="PdfImageEncodeException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public PdfImageEncodeException(string message) : base(message)
		{
		}
	}
}
