/*
 * Delegate type for a fill-and-stroke callback, with the same parameters as the fill and clip path
 * delegates.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void FillAndStrokePathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
