/*
 * Delegate type for a fill callback that takes a path, graphics state, fill mode and a text-path
 * flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void FillPathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
