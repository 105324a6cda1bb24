/*
 * Defines a void callback whose sole parameter is a rendering graphics state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void ResourceSite(PdfRenderingGraphicsState gs);

}
