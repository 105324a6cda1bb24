/*
 * Delegate type for a callback that receives a COS stream, a rendering graphics state and a Type 3
 * glyph flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal delegate void ActivityList(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
