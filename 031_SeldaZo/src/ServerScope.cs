namespace SeldaZo
{
    using MivaFen.Rendering;

    /// <summary>
    /// Defines the <see cref="ServerScope" />
    /// </summary>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    internal delegate void ServerScope(PdfRenderingGraphicsState gs);
}
