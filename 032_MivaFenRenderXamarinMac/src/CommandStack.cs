/*
 * Declares a callback taking a path, graphics state, fill mode and text-path flag.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void CommandStack(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
