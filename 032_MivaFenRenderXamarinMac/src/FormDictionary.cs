namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents an internal delegate.
    /// </summary>
    internal delegate void FormDictionary(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
