/*
 * Text alignments Start, Center, End and Justify, valued 0 to 3.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutTextAlign
{
Start,
Center,
End,
Justify,
}
}
