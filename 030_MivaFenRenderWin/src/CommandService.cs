/*
 * Callback signature taking a graphic image together with the rendering graphics state.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void CommandService(GraphicImage img, Rendering.PdfRenderingGraphicsState gs);
}
