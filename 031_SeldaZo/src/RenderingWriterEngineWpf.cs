/*
 * Declares void callback types over a graphics state, one also taking an image.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void ImageFactory(PdfRenderingGraphicsState gs);

    internal delegate void ActivatorService(GraphicImage img, PdfRenderingGraphicsState gs);

}
