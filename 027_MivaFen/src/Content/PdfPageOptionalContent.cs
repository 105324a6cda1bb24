/*
 * Optional page content, built from a COS dictionary; all behaviour is inherited from
 * PdfPageContent.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Content {
	/// <summary>
	/// Represents optional page content.
	/// </summary>
	public class PdfPageOptionalContent : PdfPageContent {
		internal PdfPageOptionalContent(PdfCosDictionary syncObjectHandle)
			: base(syncObjectHandle) {
		}
	}
}
