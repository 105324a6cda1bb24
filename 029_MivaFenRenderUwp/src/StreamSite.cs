using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has the same signature as StoreLoader, so a method group converts to either type.
    /// </summary>
    internal delegate void StreamSite(PdfRenderingGraphicsState gs);
}
