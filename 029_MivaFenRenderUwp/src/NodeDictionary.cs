using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Receives a path and graphics state with no fill mode, and isTextPath flags a text outline.
    /// </summary>
    internal delegate void NodeDictionary(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
