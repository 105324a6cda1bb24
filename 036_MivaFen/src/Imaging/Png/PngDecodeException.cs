/*
 * Exception type for PNG input that cannot be decoded.
 */
using MivaFen.Core;

namespace MivaFen.Imaging.Png
{
	public class PngDecodeException : PdfImageDecodeException
	{
		public PngDecodeException(string message) : base(message)
		{
		}
	}
}
