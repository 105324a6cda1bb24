/*
 * Delegate type for callbacks that take a rendering graphics state and return nothing.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void MenuItemFactory(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
