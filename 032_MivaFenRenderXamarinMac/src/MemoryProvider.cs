using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The MemoryProvider method.
    /// </summary>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    internal delegate void MemoryProvider(PdfRenderingGraphicsState gs);
}
