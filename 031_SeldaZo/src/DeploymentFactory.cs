/*
 * Declares a callback signature taking a graphic path, a rendering graphics state and a flag
 * marking whether the path is text.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
	internal delegate void StrokePathCallback(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
