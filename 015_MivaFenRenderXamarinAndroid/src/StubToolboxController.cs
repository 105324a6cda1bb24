/*
 * Void delegate type receiving only a rendering graphics state, one of several such signatures
 * here.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void ToolboxInvoker(PdfRenderingGraphicsState gs);
}
