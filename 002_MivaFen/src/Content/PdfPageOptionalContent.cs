using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents optional content of the page.
	/// </summary>
	public class PdfPageOptionalContent : PdfPageContent
	{
		/// <summary>
		/// Wraps a page-content dictionary that holds optional content.
		/// </summary>
		internal PdfPageOptionalContent(PdfCosDictionary dictionary) : base(dictionary)
		{
		}
	}
}
