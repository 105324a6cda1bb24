using System;

namespace MivaFen.Imaging.Bmp
{
	/// <summary>
	/// Represents the exception that is thrown when bmp decoding error has occured.
	/// </summary>
	public class BmpDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BmpDecodeException"/> class.
		/// </summary>
		/// <remarks>
		/// This constructor initializes the <see cref="Exception.Message"/> property of the new instance to the specified message.
		/// </remarks>
		public BmpDecodeException(string message)
			: base(message)
		{
		}
	}
}
