/*
 * Void callback signature taking a graphic image and a rendering graphics state.
 */
using model = MivaFen.Rendering.Core;
using rendering = MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void TeltanexInfo(model.GraphicImage img, rendering.PdfRenderingGraphicsState gs);
}
