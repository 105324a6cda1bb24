/*
 * Seven path item kinds, MoveTo at 0 through CloseSubpath at 6, with three curve variants.
 */
namespace MivaFen.Content
{
public enum PdfPathItemType
{
MoveTo,
LineTo,
Rectangle,
CCurveTo,
VCurveTo,
YCurveTo,
CloseSubpath,
}
}
