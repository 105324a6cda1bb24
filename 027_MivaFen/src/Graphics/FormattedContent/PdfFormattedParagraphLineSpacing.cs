/*
 * Line spacing Single at 0 as default, then Exact and Multiple.
 */
namespace MivaFen.Graphics.FormattedContent
{
public enum PdfFormattedParagraphLineSpacing
{
Single,
Exact,
Multiple,
}
}
