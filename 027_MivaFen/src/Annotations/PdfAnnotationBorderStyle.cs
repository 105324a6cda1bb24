/*
 * Five border styles, from Solid at 0 through Underline at 4.
 */
namespace MivaFen.Annotations
{
public enum PdfAnnotationBorderStyle
{
Solid,
Dashed,
Beveled,
Inset,
Underline,
}
}
