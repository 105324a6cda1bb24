/*
 * Delegate type for a callback that receives a pattern dictionary, the graphics state, a
 * stroke-or-fill flag and a set of dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal delegate void ReferenceTable(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
