/*
 * Declares a void callback that receives a shading together with a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void ShadingRenderHandler(
		GraphicShading sh,
		PdfRenderingGraphicsState gs);
}
