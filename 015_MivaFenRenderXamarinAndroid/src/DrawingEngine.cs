/*
 * Void delegate type for callbacks handed a graphic shading and the rendering graphics state.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void SymbolConverter(GraphicShading sh, PdfRenderingGraphicsState gs);
}
