namespace MivaFen.Imaging.Gif
{
	/// <summary>
	/// Represents the base exception class for all GIF… related exceptions thrown by MivaFen API.
	/// </summary>
	public class GifDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GifDecodeException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public GifDecodeException(string message) :
			base(message)
		{
		}
	}
}
