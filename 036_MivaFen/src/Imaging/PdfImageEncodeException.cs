/*
 * A PdfException subtype built from a message alone, adding no state.
 */
using MivaFen.Core.Exceptions;

namespace MivaFen.Imaging
{
	public class PdfImageEncodeException : PdfException
	{
		public PdfImageEncodeException(string message): base(message)
		{}
	}
}
