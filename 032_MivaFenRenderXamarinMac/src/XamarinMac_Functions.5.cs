/*
 * Declares a callback taking a form XObject stream, graphics state and Type 3 glyph flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void StreamStream(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
