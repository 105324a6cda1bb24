/*
 * Declares a callback type that receives a shading and a graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void StoreDesigner(GraphicShading sh, PdfRenderingGraphicsState gs);
}
