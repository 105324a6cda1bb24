/*
 * Thirteen hatch styles, BackwardDiagonal at 0 through SmallCircle at 12.
 */
namespace MivaFen.Graphics
{
public enum PdfHatchBrushStyle
{
BackwardDiagonal,
ForwardDiagonal,
Horizontal,
Vertical,
Cross,
DiagonalCross,
CheckerBoard,
LargeDiamond,
SmallDiamond,
LargeDisc,
SmallDisc,
LargeCircle,
SmallCircle,
}
}
