/*
 * Declares a void callback on a graphics state; it has GraphicsStateCallback's signature but is a
 * distinct delegate type, not implicitly convertible.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
	internal delegate void GraphicsStateHandler(PdfRenderingGraphicsState gs);
}
