/*
 * Cell overflow modes NoOverflow at 0 as default, and AbsoluteOverflow at 1.
 */
namespace MivaFen.FlowDocument
{
public enum PdfFlowTableStringCellOverflowMode
{
NoOverflow,
AbsoluteOverflow,
}
}
