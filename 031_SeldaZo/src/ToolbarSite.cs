/*
 * Void delegate type with the rendering graphics state as its only parameter.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
	internal delegate void ToolbarSite(PdfRenderingGraphicsState gs);
}
