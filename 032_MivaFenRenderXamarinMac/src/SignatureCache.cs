namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents an internal delegate.
    /// </summary>
    internal delegate void FormScope(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
