/*
 * Declares callback delegates taking a rendering graphics state; the pattern one also gets a
 * pattern dictionary and isStroke flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
	internal delegate void GraphicsStateHandler(PdfRenderingGraphicsState gs);

	internal delegate void PatternHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void GraphicsStateCallback(PdfRenderingGraphicsState gs);
}
