/*
 * Declares a callback taking a shading and a rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void AspectResolver(Rendering.Core.GraphicShading sh, PdfRenderingGraphicsState gs);
}
