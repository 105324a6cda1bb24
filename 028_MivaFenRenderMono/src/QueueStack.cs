/*
 * Declares a delegate receiving a shading object and the current rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono
{
    internal delegate void QueueStack (GraphicShading sh, PdfRenderingGraphicsState gs);
}
