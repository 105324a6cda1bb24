/*
 * Declares a callback that receives only a rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void ControlSite(PdfRenderingGraphicsState gs);
}
