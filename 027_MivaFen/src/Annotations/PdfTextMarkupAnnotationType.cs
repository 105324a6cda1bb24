/*
 * Four text markup kinds, Highlight at 0 through StrikeOut at 3.
 */
namespace MivaFen.Annotations
{
public enum PdfTextMarkupAnnotationType
{
Highlight,
Underline,
Squiggly,
StrikeOut,
}
}
