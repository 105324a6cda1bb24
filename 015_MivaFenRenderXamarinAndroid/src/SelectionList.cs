/*
 * Callback signature taking one graphics state, with no return value.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void SelectionList(PdfRenderingGraphicsState gs);
}
