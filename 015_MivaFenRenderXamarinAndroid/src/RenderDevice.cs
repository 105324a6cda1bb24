/*
 * Five internal void delegate types, each taking a PdfRenderingGraphicsState plus, variously, a
 * path with a text-path flag (one also with a fill mode), an image, or a form XObject stream with
 * a glyph flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ActivityStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    internal delegate void AspectResolver(PdfRenderingGraphicsState gs);
    internal delegate void MenuQueue(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void TeltanexOptions(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal delegate void ReferenceInfo(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
