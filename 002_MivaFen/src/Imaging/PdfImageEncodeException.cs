using MivaFen.Core.Exceptions;

namespace MivaFen.Imaging
{
	/// <summary>
	/// The exception that is thrown when an error occurs while encoding image to output stream.
	/// </summary>
	public class PdfImageEncodeException : PdfException
	{
		/// <summary>
		/// Initializes a new instance of the PdfImageEncodeException class.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		public PdfImageEncodeException(string message) : base(message)
		{ }
	}
}
