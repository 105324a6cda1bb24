/*
 * Chooses whether text in a string table cell may overflow, with NoOverflow as value 0.
 */
namespace MivaFen.FlowDocument
{
	public enum PdfFlowTableStringCellOverflowMode
	{
		NoOverflow,
		AbsoluteOverflow
	}
}
