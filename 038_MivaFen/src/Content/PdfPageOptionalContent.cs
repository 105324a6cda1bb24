/*
 * Page content type with no members of its own; it is built from a page dictionary exactly as
 * PdfPageContent is.
 */
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.JpegDecoder;
using MivaFen.Graphics.Operators;

namespace MivaFen.Content
{
	public class PdfPageOptionalContent : PdfPageContent
	{
		// for internal use only
		internal PdfPageOptionalContent(PdfCosDictionary pageDictionary)
			: base(pageDictionary)
		{
		}
	}
}
