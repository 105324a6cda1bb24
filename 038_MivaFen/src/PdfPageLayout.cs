/*
 * Lists the page layout choices for how a viewer arranges pages.
 */
using MivaFen.Core.Cos;

namespace MivaFen
{
	public enum PdfPageLayout
	{
		ReaderDefault,
		SinglePage,
		OneColumn,
		TwoColumnLeft,
		TwoColumnRight,
		TwoPageLeft,
		TwoPageRight,
	}
}
