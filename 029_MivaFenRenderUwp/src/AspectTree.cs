namespace MivaFen.Render.Uwp
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Extensions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Callback for drawing a path with a fill mode. isTextPath marks paths that come from glyph
    /// outlines.
    /// </summary>
    internal delegate void AspectTree(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
