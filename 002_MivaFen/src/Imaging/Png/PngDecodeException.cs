namespace MivaFen.Imaging.Png
{
	/// <summary>
	/// Represents the base exception class for all PNG… related exceptions thrown by MivaFen API.
	/// </summary>
	public class PngDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PngDecodeException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public PngDecodeException(string message) :
			base(message)
		{
		}
	}
}
