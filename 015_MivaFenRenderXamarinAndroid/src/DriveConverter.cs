/*
 * Declares DriveConverter, a void callback type taking a form XObject COS stream, a graphics state
 * and a Type 3 glyph flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void DriveConverter(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
