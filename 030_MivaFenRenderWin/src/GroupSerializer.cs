/*
 * Another callback signature taking just the rendering graphics state and returning nothing.
 */
namespace MivaFen.Render.Win
{
	internal delegate void GroupSerializer(Rendering.PdfRenderingGraphicsState gs);

}
