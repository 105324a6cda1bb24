/*
 * Void delegate type taking only a rendering graphics state, the same signature as ControlContext.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void EmulatorOptions(PdfRenderingGraphicsState gs);
}
