namespace SeldaZo
{
    using MivaFen.Rendering;

    /// <summary>
    /// Defines the <see cref="ComponentSite" />
    /// </summary>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    internal delegate void ComponentSite(PdfRenderingGraphicsState gs);
}
