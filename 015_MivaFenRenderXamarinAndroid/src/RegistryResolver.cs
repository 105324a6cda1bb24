/*
 * Declares a callback taking a graphic path, a graphics state, a fill mode and a flag marking text
 * paths.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal delegate void RegistryResolver(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
