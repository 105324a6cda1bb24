/*
 * Defines a void callback that receives a graphic shading and a rendering graphics state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void ReferenceManager(GraphicShading sh, PdfRenderingGraphicsState gs);

}
