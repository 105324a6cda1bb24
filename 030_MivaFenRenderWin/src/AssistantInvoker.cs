/*
 * Delegate taking a COS pattern dictionary, graphics state, stroke flag, and a set of ancestor
 * dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Core.Cos;


namespace MivaFen.Render.Win
{
    internal delegate void AssistantInvoker(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
