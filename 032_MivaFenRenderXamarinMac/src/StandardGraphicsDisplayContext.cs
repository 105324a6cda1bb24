/*
 * Void callback type that takes a path, a PdfRenderingGraphicsState and a text-path flag, with no
 * fill mode.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void IconCollection(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
