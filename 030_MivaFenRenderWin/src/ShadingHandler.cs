/*
 * Declares a delegate taking a shading together with a graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal delegate void ShadingHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
}
