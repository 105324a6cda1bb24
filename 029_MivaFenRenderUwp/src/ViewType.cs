/*
 * Declares a delegate type with the same parameters as OutlineList: a path, a graphics state, a
 * fill mode and a text-path flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal delegate void ViewType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
