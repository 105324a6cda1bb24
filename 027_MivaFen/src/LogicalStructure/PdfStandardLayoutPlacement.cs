/*
 * Placement Block is 0 and the default, then Inline, Before, Start and End.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutPlacement
{
Block,
Inline,
Before,
Start,
End,
}
}
