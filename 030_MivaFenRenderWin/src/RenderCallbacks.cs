/*
 * Declares rendering callback signatures: one paints a pattern with a stroke flag, and two take
 * paths, one of them also taking a fill mode.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal delegate void NodeSite(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    internal delegate void ActivityFactory(GraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    internal delegate void MenuQueue(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
