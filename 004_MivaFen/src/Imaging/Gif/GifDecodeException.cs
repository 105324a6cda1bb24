using System;

namespace MivaFen.Imaging.Gif
{
	/// <summary>
	/// Encapsulates GIF decode error.
	/// </summary>
	public class GifDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Initializes a new instance of the GifDecodeException class for the specified message.
		/// </summary>
		/// <param name="message">String that describes error.</param>
		public GifDecodeException(string message):
			base(message)
		{
		}
	}
}
