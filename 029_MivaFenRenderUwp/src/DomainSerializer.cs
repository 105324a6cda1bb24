/*
 * Declares a void callback that takes a single rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
	internal delegate void GraphicsStateCallback(PdfRenderingGraphicsState gs);
}
