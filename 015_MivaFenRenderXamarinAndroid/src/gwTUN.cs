/*
 * Declares a void callback taking a pattern's COS dictionary, the graphics state and a stroke
 * flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void TextFileTree(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
