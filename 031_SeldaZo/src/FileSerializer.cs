namespace SeldaZo
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Defines the <see cref="FileSerializer" />
    /// </summary>
    /// <param name="img">The img<see cref="GraphicImage"/></param>
    /// <param name="gs">The graphics state of the parent renderer.</param>
    internal delegate void FileSerializer(GraphicImage img, PdfRenderingGraphicsState gs);
}
