/*
 * Declares a void delegate that takes just the rendering graphics state.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Mono
{
    internal delegate void PaneInvoker (PdfRenderingGraphicsState gs);
}
