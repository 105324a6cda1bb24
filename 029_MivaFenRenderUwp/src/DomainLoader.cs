namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering;

    /// <summary>
    /// Callback that takes only the graphics state.
    /// </summary>
    internal delegate void DomainLoader(PdfRenderingGraphicsState gs);
}
