/*
 * Declares a delegate taking one graphics state; its signature matches the reset and update
 * delegates, yet C# won't convert between these types.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal delegate void GraphicsStateHandler(PdfRenderingGraphicsState gs);
}
