/*
 * Delegate type for a callback that receives a graphic image and the current graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void ImageHandler(GraphicImage img, PdfRenderingGraphicsState gs);
}
