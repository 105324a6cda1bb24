/*
 * Declares a delegate type that receives a shading object and a rendering graphics state, and
 * returns nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    internal delegate void PageSettings(GraphicShading sh, PdfRenderingGraphicsState gs);
}
