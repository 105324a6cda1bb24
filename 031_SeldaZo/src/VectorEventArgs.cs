/*
 * Callback signature taking a COS pattern dictionary, the graphics state and a stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void ApplyPatternHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
