/*
 * Callback type that receives only the rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
	internal delegate void DirectoryToken(PdfRenderingGraphicsState gs);
}
