using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Provides methods to stroke path with specific paint.
    /// </summary>
    /// <param name="path">Path to be stroke.</param>
    /// <param name="gs">Current rendering graphics state.</param>
    /// <param name="isTextPath">True if path contains text clip data.</param>
    internal delegate void RegistrySet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
