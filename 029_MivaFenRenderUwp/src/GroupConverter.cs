/*
 * Delegate type for a callback that receives only the rendering graphics state; ToolbarContext has
 * the same signature but is a separate type.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal delegate void GroupConverter(PdfRenderingGraphicsState gs);
}
