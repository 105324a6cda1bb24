namespace SeldaZo
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Defines the <see cref="MethodLayout" />
    /// </summary>
    /// <param name="path">The path<see cref="ExtensibleGraphicPath"/></param>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    /// <param name="isTextPath">The isTextPath<see cref="bool"/></param>
    internal delegate void MethodLayout(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
