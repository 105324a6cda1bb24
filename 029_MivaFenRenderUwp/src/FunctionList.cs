/*
 * Declares a void callback taking a pattern's COS dictionary, a rendering graphics state and a
 * stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
	internal delegate void PatternRenderHandler(
		PdfCosDictionary cosPattern,
		PdfRenderingGraphicsState gs,
		bool isStroke);
}
