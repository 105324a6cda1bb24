/*
 * Lists the orders in which a viewer may tab through items on a page.
 */
namespace MivaFen
{
	public enum PdfPageTabOrder
	{
		Row,
		Column,
		Structure,
		Annotations,
		Widgets,
	}
}
