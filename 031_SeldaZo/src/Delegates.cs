/*
 * Three delegate types: two take a graphics state, the third a shading and a graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal delegate void ActivityLoader(PdfRenderingGraphicsState gs);
	internal delegate void StoreManager(PdfRenderingGraphicsState gs);
	internal delegate void WindowScope(GraphicShading sh, PdfRenderingGraphicsState gs);
}
