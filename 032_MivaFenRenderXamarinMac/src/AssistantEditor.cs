using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The AssistantEditor method.
    /// </summary>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    internal delegate void AssistantEditor(PdfRenderingGraphicsState gs);
}
