using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The AddinSettings method.
    /// </summary>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    internal delegate void AddinSettings(PdfRenderingGraphicsState gs);
}
