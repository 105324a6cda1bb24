/*
 * Callback signature taking a form XObject stream, graphics state and Type 3 glyph flag.
 */
using Core = MivaFen.Core;
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void TeltanexHelper(Core.Cos.PdfCosStream formXObject, Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);
}
