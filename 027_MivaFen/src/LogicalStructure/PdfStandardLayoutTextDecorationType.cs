/*
 * None is 0; Underline, Overline and LineThrough are 1 to 3.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutTextDecorationType
{
None,
Underline,
Overline,
LineThrough,
}
}
