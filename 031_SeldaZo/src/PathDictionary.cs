/*
 * Callback type taking a graphic image alongside the rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal delegate void PathDictionary(GraphicImage img, PdfRenderingGraphicsState gs);
}
