/*
 * Declares an internal void callback that takes a PDF rendering graphics state.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal delegate void NodeHelper (MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
