/*
 * Delegate type for a callback taking a path, a graphics state and a flag marking text paths, with
 * no fill mode.
 */
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal delegate void ToolbarInfo(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
