/*
 * Declares TemplateSite, a void callback type taking a pattern COS dictionary, a graphics state
 * and a stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void TemplateSite(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
