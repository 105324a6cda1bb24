/*
 * Declares three callback signatures for drawing a path, a shading or a pattern, each given the
 * graphics state to use.
 */
using System.Diagnostics.Contracts;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal delegate void PathRenderHandler(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void ShadingRenderHandler(GraphicShading sh, PdfRenderingGraphicsState gs);

    /// <summary>
    /// Unlike the other two handlers, this one receives the pattern as a raw COS dictionary rather
    /// than a graphics object.
    /// </summary>
    internal delegate void PatternRenderHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
