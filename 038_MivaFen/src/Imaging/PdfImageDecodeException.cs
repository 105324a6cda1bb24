using System.Linq;
using MivaFen.Core.Exceptions;

namespace MivaFen.Imaging
{
	/// <summary>
	/// The exception that is thrown when an error occurs while decoding image from input stream.
	/// </summary>
	public class PdfImageDecodeException : PdfException
	{
		/// <summary>
		/// Initializes a new instance of the PdfImageDecodeException class.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		public PdfImageDecodeException(string message)
			: base(message)
		{}
	}
}
