/*
 * Callback signature taking an image and the rendering graphics state.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ToolboxEditor(GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
