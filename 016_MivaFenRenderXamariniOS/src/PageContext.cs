/*
 * Declares a callback type that takes a path, a graphics state and a text-path flag, with no fill
 * mode.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal delegate void PageContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
