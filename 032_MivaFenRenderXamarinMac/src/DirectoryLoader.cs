/*
 * Defines a void callback that receives a graphic image and a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void DirectoryLoader(GraphicImage img, PdfRenderingGraphicsState gs);

}
