/*
 * Declares a delegate taking a form XObject stream, graphics state, Type 3 glyph flag and ancestor
 * set.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
    internal delegate void SolutionQueue (PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
