/*
 * Declares DialogSite, an internal void callback taking a graphic shading and a graphics state.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal delegate void DialogSite (MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
