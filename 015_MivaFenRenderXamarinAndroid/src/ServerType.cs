/*
 * Declares a callback that takes a graphic image and a graphics state and returns nothing.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal delegate void ServerType(GraphicImage img, PdfRenderingGraphicsState gs);
}
