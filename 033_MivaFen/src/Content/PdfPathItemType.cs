/*
 * Lists path construction steps, including three Bezier curve variants and subpath closing.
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
		CloseSubpath
	}
}
