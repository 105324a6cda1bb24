/*
 * Delegate type taking a raw pattern dictionary, graphics state, and stroke-or-fill flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void PatternSetupHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
