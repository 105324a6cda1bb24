/*
 * Callback taking a COS pattern dictionary, the graphics state and a stroke-versus-fill flag.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void AspectFactory(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
