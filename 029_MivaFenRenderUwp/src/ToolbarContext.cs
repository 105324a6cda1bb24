/*
 * Delegate type taking only the rendering graphics state, identical in signature to GroupConverter
 * yet not interchangeable with it.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal delegate void ToolbarContext(PdfRenderingGraphicsState gs);
}
