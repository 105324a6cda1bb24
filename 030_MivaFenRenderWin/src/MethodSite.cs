/*
 * Void callback that receives an image and the rendering graphics state together.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Win
{
    internal delegate void MethodSite(GraphicImage img, PdfRenderingGraphicsState gs);
}
