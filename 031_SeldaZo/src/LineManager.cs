/*
 * Void callback type whose single parameter is a rendering graphics state.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
	internal delegate void LineManager(PdfRenderingGraphicsState gs);
}
