/*
 * Declares a void callback that receives an image together with a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void ImageRenderHandler(
		GraphicImage img,
		PdfRenderingGraphicsState gs);
}
