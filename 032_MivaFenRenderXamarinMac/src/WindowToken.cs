using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <param name="gs">Graphics state.</param>
    internal delegate void WindowToken(PdfRenderingGraphicsState gs);
}
