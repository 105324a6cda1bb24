/*
 * Declares ViewSet, a void callback type taking a graphic image and a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ViewSet(GraphicImage img, PdfRenderingGraphicsState gs);
}
