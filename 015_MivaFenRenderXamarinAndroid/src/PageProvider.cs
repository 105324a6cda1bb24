/*
 * Void delegate type taking only a rendering graphics state, matching ControlContext's signature.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void PackageProvider(PdfRenderingGraphicsState gs);
}
