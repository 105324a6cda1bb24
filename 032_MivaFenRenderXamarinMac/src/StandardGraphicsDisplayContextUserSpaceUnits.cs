/*
 * Declares a void callback type that takes only a PdfRenderingGraphicsState argument.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void IconService(PdfRenderingGraphicsState gs);
}
