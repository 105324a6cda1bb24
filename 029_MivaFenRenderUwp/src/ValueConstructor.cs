/*
 * Declares two delegate types for callbacks that are given a path, the graphics state and a
 * text-path flag; one of them also takes a fill mode.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void ContextStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	internal delegate void OptionsCollection(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
