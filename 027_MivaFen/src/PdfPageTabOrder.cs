/*
 * Lists the orders for tabbing through annotations on a page.
 */
namespace MivaFen
{
	public enum PdfPageTabOrder
	{
		Row = 0,
		Column = 1,
		Structure = 2,
		Annotations = 3,
		Widgets = 4
	}
}
