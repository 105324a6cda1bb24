/*
 * Declares a callback signature that receives a GraphicShading together with the rendering
 * graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
	internal delegate void ShadingCallback(GraphicShading sh, PdfRenderingGraphicsState gs);
}
