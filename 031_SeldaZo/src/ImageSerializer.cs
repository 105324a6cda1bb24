/*
 * Declares a callback that receives an image together with the current PDF rendering graphics
 * state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
internal
delegate
void ImageSerializer( GraphicImage img, PdfRenderingGraphicsState gs );
}
