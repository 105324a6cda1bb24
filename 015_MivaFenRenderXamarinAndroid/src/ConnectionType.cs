/*
 * Callback type for a path, a graphics state and a text-path flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void ConnectionType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
