using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Provides method to draw graphics image.
    /// </summary>
    internal delegate void TemplateResolver(GraphicImage img, PdfRenderingGraphicsState gs);
}
