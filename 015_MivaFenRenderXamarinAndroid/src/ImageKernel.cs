/*
 * Void delegate type for callbacks given a graphic image and the rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void DiskQueue(GraphicImage img, PdfRenderingGraphicsState gs);
}
