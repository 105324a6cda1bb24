/*
 * Delegate type for a callback that gets only the rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal delegate void ControlConverter(PdfRenderingGraphicsState gs);
}
