/*
 * Callback signature taking an image object and the rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void DrawImageHandler(GraphicImage img, PdfRenderingGraphicsState gs);
}
