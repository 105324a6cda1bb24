/*
 * Callback signature taking a graphic path, graphics state, fill mode and text-path flag;
 * identical to MemoryScope.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void BitmapLoader(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	
}
