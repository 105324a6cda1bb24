/*
 * Lists page layouts for opening a document, with ReaderDefault as value 0 and the default.
 */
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
		TwoPageRight
	}
}
