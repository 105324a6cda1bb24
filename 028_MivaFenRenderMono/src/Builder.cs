/*
 * Callback signature taking a pattern dictionary, graphics state, and whether it strokes or fills.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
	internal delegate void Builder(
		PdfCosDictionary cosPattern,
		PdfRenderingGraphicsState gs,
		bool isStroke);
}
