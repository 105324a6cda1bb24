/*
 * Declares a delegate taking one graphics state, a type distinct from the same-signature state and
 * update delegates.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal delegate void GraphicsStateResetHandler(PdfRenderingGraphicsState gs);
}
