/*
 * Callback type taking only a graphics state and returning nothing.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void ContextProvider(PdfRenderingGraphicsState gs);
}
