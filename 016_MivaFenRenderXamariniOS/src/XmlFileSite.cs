/*
 * Declares a callback with the same parameters as NodeLoader: a path, a graphics state, a fill
 * mode and a text-path flag.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal delegate void XmlFileSite(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
