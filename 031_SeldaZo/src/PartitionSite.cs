namespace SeldaZo
{
    using MivaFen.Rendering;

    /// <summary>
    /// Defines the <see cref="PartitionSite" />
    /// </summary>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    internal delegate void PartitionSite(PdfRenderingGraphicsState gs);
}
