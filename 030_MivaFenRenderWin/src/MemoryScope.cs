/*
 * Callback signature with a path, graphics state, fill mode and text-path flag, matching
 * BitmapLoader.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void MemoryScope(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	
}
