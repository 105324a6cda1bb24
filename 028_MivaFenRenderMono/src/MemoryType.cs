/*
 * Callback signature receiving a graphic path, graphics state, fill mode, and whether the path is
 * text.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal delegate void MemoryType(
		ExtensibleGraphicPath path,
		PdfRenderingGraphicsState gs,
		PdfFillMode fillMode,
		bool isTextPath);
}
