/*
 * Superscript is 0, so the default is Superscript, not Normal at 2.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutTextPosition
{
Superscript,
Subscript,
Normal,
}
}
