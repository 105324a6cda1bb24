/*
 * Delegate type for a stroke callback that takes a path, graphics state and a text-path flag, with
 * no fill mode.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void StrokePathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
