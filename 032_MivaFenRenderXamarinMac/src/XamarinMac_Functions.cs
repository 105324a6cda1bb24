/*
 * Declares a callback taking a pattern dictionary, graphics state and stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void TemplateEventArgs(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
