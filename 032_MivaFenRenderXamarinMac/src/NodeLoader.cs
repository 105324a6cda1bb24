/*
 * Defines a void callback that takes just a rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{

	internal delegate void NodeLoader(PdfRenderingGraphicsState gs);

}
