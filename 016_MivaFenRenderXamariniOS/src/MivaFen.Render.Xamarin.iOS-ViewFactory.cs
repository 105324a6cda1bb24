/*
 * Declares another internal void callback that takes only a PDF rendering graphics state.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal delegate void ViewFactory (MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
