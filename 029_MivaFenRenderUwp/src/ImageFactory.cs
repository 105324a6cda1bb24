using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Receives only the graphics state in effect when the callback runs.
    /// </summary>
    internal delegate void ImageFactory(PdfRenderingGraphicsState gs);
}
