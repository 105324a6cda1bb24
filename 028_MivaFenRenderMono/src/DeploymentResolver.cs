/*
 * Declares a delegate taking a COS pattern dictionary, graphics state, stroke flag and ancestor
 * set.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
    internal delegate void DeploymentResolver (PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
