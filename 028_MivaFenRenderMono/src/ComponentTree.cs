/*
 * Declares a delegate receiving an image together with the current rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono
{
    internal delegate void ComponentTree (GraphicImage img, PdfRenderingGraphicsState gs);
}
