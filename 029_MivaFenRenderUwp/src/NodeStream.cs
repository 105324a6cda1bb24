/*
 * Declares a delegate type that receives a rendering graphics state and returns nothing, with the
 * same signature as NetworkLoader.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal delegate void NodeStream(PdfRenderingGraphicsState gs);
}
