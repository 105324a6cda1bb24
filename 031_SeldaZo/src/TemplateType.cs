/*
 * Callback type taking an image and a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void TemplateType(GraphicImage img, PdfRenderingGraphicsState gs);
}
