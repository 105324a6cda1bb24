/*
 * Declares a void delegate taking an image and a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void MemorySet(GraphicImage img, PdfRenderingGraphicsState gs);
}
