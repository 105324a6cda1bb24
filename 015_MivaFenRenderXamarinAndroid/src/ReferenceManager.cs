/*
 * Declares a callback that receives a form stream, a graphics state and a Type 3 glyph flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ReferenceManager(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
