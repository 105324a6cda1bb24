/*
 * Declares a delegate type that takes a PdfRenderingGraphicsState and returns nothing.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	delegate void NodeInvoker(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
