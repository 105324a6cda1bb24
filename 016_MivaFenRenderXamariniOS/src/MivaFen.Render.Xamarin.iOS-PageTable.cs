/*
 * Declares an internal void callback whose only parameter is a PDF rendering graphics state.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal delegate void PageTable (MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
