using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The LineScope method.
    /// </summary>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    internal delegate void LineScope(PdfRenderingGraphicsState gs);
}
