/*
 * Same signature as DeviceInfo but a distinct delegate type, so an instance of one cannot be
 * assigned to the other.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal delegate void DirectorySite(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
