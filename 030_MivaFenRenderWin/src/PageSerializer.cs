/*
 * Callback signature receiving a shading together with the rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void PageSerializer(GraphicShading sh, PdfRenderingGraphicsState gs);
}
