/*
 * Callback signature receiving a path, a graphics state, a fill mode and a text-path flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void AssistantConverter(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
