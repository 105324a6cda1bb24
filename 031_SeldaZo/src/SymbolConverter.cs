/*
 * Callback type taking a shading object and the rendering graphics state, returning nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal delegate void SymbolConverter(GraphicShading sh, PdfRenderingGraphicsState gs);
}
