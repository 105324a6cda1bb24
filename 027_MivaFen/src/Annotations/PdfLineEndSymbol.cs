/*
 * None is 3, not 0, so the default value is Circle.
 */
namespace MivaFen.Annotations
{
public enum PdfLineEndSymbol
{
Circle,
OpenArrow,
ClosedArrow,
None,
}
}
