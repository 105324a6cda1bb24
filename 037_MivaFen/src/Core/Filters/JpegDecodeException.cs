using MivaFen.Core.Cos;
using MivaFen.Core.IO;
using MivaFen.Imaging;

namespace MivaFen.Core.Filters
{
	/// <summary>
	/// Represents errors that occur while decoding with the <see cref="PdfJpegDecodeFilter">PdfJpegDecodeFilter</see>.
	/// </summary>
	public class JpegDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="JpegDecodeException" /> class.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		public JpegDecodeException(string message) : base(message)
		{ }
	}
}
