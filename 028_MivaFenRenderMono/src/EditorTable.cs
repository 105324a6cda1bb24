/*
 * Delegate type for a callback receiving a shading object and the current graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal delegate void ShadingFillHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
}
