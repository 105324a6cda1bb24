/*
 * Delegate receiving a shading and a graphics state, returning nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void ControlScope(GraphicShading sh, PdfRenderingGraphicsState gs);
}
