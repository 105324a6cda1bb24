/*
 * Delegate type for a clip callback that takes a path, graphics state, fill mode and a flag
 * marking text paths.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void ClipPathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
