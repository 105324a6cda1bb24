/*
 * Defines a void callback that takes only a rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void ViewSet(PdfRenderingGraphicsState gs);

}
