/*
 * Inline alignments Start, Center and End, valued 0 to 2.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutInlineAlign
{
Start,
Center,
End,
}
}
