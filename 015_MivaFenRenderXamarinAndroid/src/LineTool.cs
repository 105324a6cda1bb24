/*
 * Void delegate type given a graphic path, a graphics state and a text-path flag, with no fill
 * mode.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void OutlineCollection(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
