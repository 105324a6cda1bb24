/*
 * Lists thirteen hatch fill patterns, from BackwardDiagonal at 0 to SmallCircle at 12.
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
		SmallCircle
    }
}
