/*
 * Declares a delegate taking a form XObject stream, a graphics state and a Type 3 glyph flag.
 */
using MivaFen.Rendering;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
    internal delegate void FormXObjectHandler(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
