/*
 * Declares a delegate type that receives a rendering graphics state and returns nothing;
 * NodeStream has the same signature, but C# won't convert one delegate type to the other
 * implicitly.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal delegate void NetworkLoader(PdfRenderingGraphicsState gs);
}
