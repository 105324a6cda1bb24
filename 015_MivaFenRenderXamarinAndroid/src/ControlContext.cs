/*
 * Void delegate type for callbacks that receive only the current rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void ControlContext(PdfRenderingGraphicsState gs);
}
