/*
 * Delegate type for a callback that receives only the current graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void SaveStateHandler(PdfRenderingGraphicsState gs);
}
