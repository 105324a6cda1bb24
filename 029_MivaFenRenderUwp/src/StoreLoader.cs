using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Acts on the current graphics state while a page is being drawn.
    /// </summary>
    internal delegate void StoreLoader(PdfRenderingGraphicsState gs);
}
