/*
 * Link highlight styles None, Invert, Outline and Push, valued 0 to 3.
 */
namespace MivaFen.Annotations
{
public enum PdfLinkAnnotationHighlightStyle
{
None,
Invert,
Outline,
Push,
}
}
