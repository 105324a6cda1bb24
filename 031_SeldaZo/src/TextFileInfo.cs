/*
 * Declares a callback signature that takes only a rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;
namespace SeldaZo
{
	internal delegate void GraphicsStateCallback(PdfRenderingGraphicsState gs);
}
