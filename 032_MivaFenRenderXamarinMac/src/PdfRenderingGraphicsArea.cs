/*
 * Declares a five-member enum and three delegate shapes: one taking a form XObject stream,
 * graphics state and a Type 3 glyph flag; one taking only graphics state; and one taking a path,
 * graphics state, fill mode and text-path flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void PartitionEditor(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal enum WindowSet
    {
        keywords,
        valuesInitialized,
        windowEnabled,
        lineSet,
        reasonMap
    }
    internal delegate void ProjectFactory(PdfRenderingGraphicsState gs);
    internal delegate void WindowLayout(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
