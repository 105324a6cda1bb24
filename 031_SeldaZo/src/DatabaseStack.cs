/*
 * Declares the callback signature for handling a graphic image together with a rendering graphics
 * state.
 */
namespace SeldaZo
{
	internal delegate void DrawImageCallback(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
