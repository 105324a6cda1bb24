/*
 * Callback signature taking a shading plus graphics state; returns nothing.
 */
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void ConfigService(Rendering.Core.GraphicShading sh, Rendering.PdfRenderingGraphicsState gs);
}
