/*
 * Declares a callback signature for filling a path, carrying the graphics state, a PdfFillMode and
 * whether the path is text.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
	internal delegate void FillPathCallback(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
