using System;

namespace MivaFen.Imaging.Png
{
	/// <summary>
	/// Encapsulates PNG decode error.
	/// </summary>
	public class PngDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Initializes a new instance of the PngDecodeException class for the specified message.
		/// </summary>
		/// <param name="message">String that describes error.</param>
		public PngDecodeException(string message):
			base(message)
		{
		}
	}
}
