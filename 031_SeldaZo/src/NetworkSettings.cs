/*
 * Callback signature taking a shading object and the rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void DrawShadingHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
}
