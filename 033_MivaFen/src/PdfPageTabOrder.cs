/*
 * Lists page tab orders: row, column, structure, annotations or widgets.
 */
namespace MivaFen
{
	public enum PdfPageTabOrder
	{
		Row,
		Column,
		Structure,
		Annotations,
		Widgets
	}
}
