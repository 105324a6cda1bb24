/*
 * Lists page arrangements a viewer may use, with ReaderDefault as zero.
 */
namespace MivaFen
{
	public enum PdfPageLayout
	{
		ReaderDefault = 0,
		SinglePage = 1,
		OneColumn = 2,
		TwoColumnLeft = 3,
		TwoColumnRight = 4,
		TwoPageLeft = 5,
		TwoPageRight = 6
	}
}
