/*
 * Declares a delegate taking a pattern dictionary, graphics state, stroke flag and ancestor
 * dictionary set.
 */
namespace MivaFen.Render.Xamarin.Mac
{
internal delegate void ConfigType(Core.Cos.PdfCosDictionary cosPattern, Rendering.PdfRenderingGraphicsState gs, bool isStroke, System.Collections.Generic.HashSet<Core.Cos.PdfCosDictionary> ancestors);
}
