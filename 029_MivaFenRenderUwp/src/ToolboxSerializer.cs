using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Pairs a GraphicImage with the graphics state applied while drawing it.
    /// </summary>
    internal delegate void ToolboxSerializer(GraphicImage img, PdfRenderingGraphicsState gs);
}
