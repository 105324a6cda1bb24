/*
 * Delegate type for callbacks that take a rendering graphics state and return nothing.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void EditorLayout(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
