/*
 * Callback signature taking an image plus the graphics state.
 */
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void NetworkSettings(Rendering.Core.GraphicImage img, Rendering.PdfRenderingGraphicsState gs);
}
