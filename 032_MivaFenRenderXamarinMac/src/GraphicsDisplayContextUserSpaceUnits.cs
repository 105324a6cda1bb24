/*
 * Declares a void callback type that takes a GraphicImage and a PdfRenderingGraphicsState.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void DomainEventArgs(GraphicImage img, PdfRenderingGraphicsState gs);
}
