/*
 * Defines a void callback whose only parameter is a rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void MenuOptions(PdfRenderingGraphicsState gs);

}
