using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The AssistantHelper method.
    /// </summary>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    internal delegate void AssistantHelper(PdfRenderingGraphicsState gs);
}
