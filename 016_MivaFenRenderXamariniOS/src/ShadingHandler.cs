/*
 * Delegate type for a callback that receives a graphic shading and the current graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void ShadingHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
}
