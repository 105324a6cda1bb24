namespace SeldaZo
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Defines the <see cref="MemorySet" />
    /// </summary>
    /// <param name="path">The path<see cref="ExtensibleGraphicPath"/></param>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    /// <param name="fillMode">The fillMode<see cref="PdfFillMode"/></param>
    /// <param name="isTextPath">The isTextPath<see cref="bool"/></param>
    internal delegate void MemorySet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
