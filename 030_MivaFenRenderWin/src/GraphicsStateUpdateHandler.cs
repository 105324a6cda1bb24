/*
 * Declares a delegate taking one graphics state, a type distinct from the same-signature state and
 * reset delegates.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal delegate void GraphicsStateUpdateHandler(PdfRenderingGraphicsState gs);
}
