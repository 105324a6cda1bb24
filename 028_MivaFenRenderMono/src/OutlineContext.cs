/*
 * Declares a void callback that receives an image together with the graphics state.
 */
namespace MivaFen.Render.Mono
{
	delegate void OutlineContext(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
