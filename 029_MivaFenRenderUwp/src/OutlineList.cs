/*
 * Declares a delegate type that receives a path, a graphics state, a fill mode and a text-path
 * flag; ViewType has the identical signature but is a distinct type.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal delegate void OutlineList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
