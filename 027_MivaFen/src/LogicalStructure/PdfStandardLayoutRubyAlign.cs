/*
 * Ruby alignments, Start at 0 through Distribute at 4.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutRubyAlign
{
Start,
Center,
End,
Justify,
Distribute,
}
}
