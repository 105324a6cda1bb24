/*
 * Declares a callback taking an image and a rendering graphics state.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void SelectionTree(GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
