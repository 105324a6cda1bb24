/*
 * Defines an internal callback type taking an image and a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void WindowAttribute(GraphicImage img, PdfRenderingGraphicsState gs);
}
