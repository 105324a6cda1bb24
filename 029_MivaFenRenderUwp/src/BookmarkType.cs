/*
 * Declares a void callback that receives a path, its rendering graphics state, a fill mode and a
 * flag marking text paths.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void PathRenderHandler(
		ExtensibleGraphicPath path,
		PdfRenderingGraphicsState gs,
		PdfFillMode fillMode,
		bool isTextPath);
}
