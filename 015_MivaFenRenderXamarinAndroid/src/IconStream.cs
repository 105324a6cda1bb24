/*
 * Declares IconStream, a void callback type taking a graphic shading and a rendering graphics
 * state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void IconStream(GraphicShading sh, PdfRenderingGraphicsState gs);
}
