/*
 * Declares a callback that takes only the rendering graphics state, with the same signature as
 * ProcessDesigner.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering;

	internal delegate void TextFileDesigner(PdfRenderingGraphicsState gs);
}
