/*
 * Declares a callback type taking a path, graphics state, fill mode and text flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void ConfigFactory(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
