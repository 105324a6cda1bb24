using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Provides methods to fill path with specific paint.
    /// </summary>
    /// <param name="path">Path to be fill.</param>
    /// <param name="gs">Current rendering graphics state.</param>
    /// <param name="fillMode">Specifies which direction fill.</param>
    /// <param name="isTextPath">True if path contains text clip data.</param>
    internal delegate void DirectoryOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
