namespace MivaFen.Imaging
{
	/// <summary>
	/// Thrown when bitmap data cannot be decoded.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class PdfImageDecodeException : Core.Exceptions.PdfException
	{
		/// <summary>
		///  Initializes a new instance of the <see cref="PdfImageDecodeException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public PdfImageDecodeException(string message) : base(message)
		{

		}
	}
}
