/*
 * Declares a void callback taking an image and rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void ComponentStack(GraphicImage img, PdfRenderingGraphicsState gs);
}
