/*
 * Declares callback signatures that take the current rendering graphics state. Some also take a
 * path and a text-path flag, one takes a fill mode, and one takes a form stream with a glyph flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void NodeStream(GraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    internal delegate void ToolbarContext(PdfRenderingGraphicsState gs);

    internal delegate void MenuItemDesigner(PdfRenderingGraphicsState gs);

    internal delegate void OutlineSettings(PdfRenderingGraphicsState gs);

    internal delegate void PackageLoader(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal delegate void ImageSettings(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
