/*
 * Declares a delegate type that receives a form XObject stream, a graphics state and the
 * isType3Glyph flag, and returns nothing.
 */
using MivaFen.Rendering;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    internal delegate void ServerDictionary(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
