/*
 * Delegate type taking a path, graphics state and text-path flag, without fill mode.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal delegate void StrokePathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
