/*
 * Callback signature taking a pattern dictionary, graphics state and stroke flag.
 */
using Core = MivaFen.Core;
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void FunctionSettings(Core.Cos.PdfCosDictionary cosPattern, Rendering.PdfRenderingGraphicsState gs, bool isStroke);
}
