/*
 * Delegate type for a callback that receives a form XObject stream, the graphics state, a Type 3
 * glyph flag and a set of dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal delegate void BitmapContext(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
